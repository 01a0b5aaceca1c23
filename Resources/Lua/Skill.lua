-- An attack or skill state: plays def.animation, hits the target at the frames def.hits with the
-- attack rate def.rate and goes back to battle idle at frame def.finish. Optional: def.cooldown (a
-- skill's cooldown, started as it begins), def.rage (rage it spends), def.effect (put on the target
-- by each hit) and def.buff (put on the attacker by each hit). A side passed to enter (1 left,
-- 2 up, 3 right) makes the hits blockable from that side.
function Attack(def)
	local frames = { table.unpack(def.hits) }
	table.insert(frames, def.finish)

	return State{
		initSkill = function(s)
			s.skill:Setup(def.cooldown, 0, false)
		end,
		enter = function(s, parameters)
			s.side = parameters and parameters[0]
			if s.skill ~= nil then
				s.skill:ResetCooldown()
			end
			if def.rage ~= nil then
				s.actor:MinusRagePoint(def.rage)
			end
			s.actor:PlayAnimation(def.animation)
			s.actor:SetAnimationEvent(table.unpack(frames))
		end,
		event = function(s, frame)
			if not SERVER then
				return
			end
			if frame == def.finish then
				s.actor:ChangeState("idle")
				return
			end
			Hit(s.actor, def.rate, s.side)
			if def.effect ~= nil then
				s.actor.target:AttachEffect(s.actor, def.effect)
			end
			if def.buff ~= nil then
				s.actor:AttachEffect(s.actor, def.buff)
			end
		end,
	}
end
