-- A blocked hit (Server.lua Hit): the player guards, then counters.
return State{
	enter = function(s)
		s.actor:PlayAnimation("block")
		s.actor:SetAnimationEvent(20)
	end,
	event = function(s)
		if SERVER then
			s.actor:ChangeState("counter")
		end
	end,
}
