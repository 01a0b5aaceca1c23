-- Runs at the target until the gap is CHARGE_DISTANCE (client only); the stage then starts the
-- battle and the server sends battle idle.
return State{
	enter = function(s)
		s.actor:PlayAnimation("charge")
	end,
	update = function(s, deltaTime)
		local actor = s.actor
		if CLIENT and actor.target ~= nil then
			local gap = actor.targetCollisionDistance - CHARGE_DISTANCE
			if gap > 0 then
				actor:LookAtTarget()
				actor:UpdateMove(actor.moveDirection, math.min(CHARGE_SPEED * deltaTime, gap + 0.01))
			end
		end
	end,
}
