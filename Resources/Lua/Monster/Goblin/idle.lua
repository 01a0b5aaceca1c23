-- Battle idle: attacks from a random side (1 left, 2 up, 3 right) every MONSTER_ATTACK_DELAY
-- seconds unless stunned.
return State{
	enter = function(s)
		s.time = 0
		s.actor:PlayAnimation("idle")
	end,
	update = function(s, deltaTime)
		local actor = s.actor
		if SERVER and actor.isPlayBattle and actor.stunnedCount == 0 and actor.target ~= nil and actor.target.hp > 0 then
			s.time = s.time + deltaTime
			if s.time >= MONSTER_ATTACK_DELAY then
				actor:ChangeState("attack", math.random(1, 3))
			end
		end
	end,
}
