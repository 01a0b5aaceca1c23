-- Moves along the move direction set by the joystick or the auto move (client only).
return State{
	enter = function(s)
		s.actor:PlayAnimation("run")
	end,
	update = function(s, deltaTime)
		if CLIENT then
			Move(s.actor, MOVE_SPEED, deltaTime)
		end
	end,
}
