-- Falls; on the client its body no longer blocks the way on.
return State{
	enter = function(s)
		s.actor:PlayAnimation("death")
		if CLIENT then
			s.actor:DisableCollider()
		end
	end,
}
