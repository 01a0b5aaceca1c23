-- The entrance (client only): halfway its name text shows, at the end the stage is told to go on.
return State{
	enter = function(s)
		s.time = 0
		s.actor:PlayAnimation("appearance")
	end,
	update = function(s, deltaTime)
		if CLIENT then
			local before = s.time
			s.time = s.time + deltaTime
			if before < APPEARANCE_TIME / 2 and s.time >= APPEARANCE_TIME / 2 then
				Broadcast("SkipAppearanceText")
			end
			if before < APPEARANCE_TIME and s.time >= APPEARANCE_TIME then
				Broadcast("SkipAppearance")
			end
		end
	end,
}
