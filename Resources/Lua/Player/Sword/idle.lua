-- Battle idle. With auto attack on, the player attacks on the side of its stance (1 left, 2 up,
-- 3 right), or with a strong attack once its rage is full.
local ATTACKS = { "attack_left", "attack_up", "attack_right" }

return State{
	enter = function(s)
		s.time = 0
		s.actor:PlayAnimation("idle")
	end,
	update = function(s, deltaTime)
		local actor = s.actor
		if SERVER and actor.canPlayAutoAttack and actor.stunnedCount == 0 then
			s.time = s.time + deltaTime
			if s.time >= ATTACK_DELAY then
				if actor.ragePoint >= RAGE_MAX then
					actor:ChangeState("strong_attack")
				else
					actor:ChangeState(ATTACKS[actor:GetNumber("stance")] or "attack_up")
				end
			end
		end
	end,
}
