-- Stunned: the target does not attack while it lasts; stunning again starts the time over.
local target, effect
return
	function(caster, owner, self)
		target = owner
		effect = self
		effect.durationTime = STUN_TIME
	end,
	function()
		target.stunnedCount = target.stunnedCount + 1
	end,
	function()
		target.stunnedCount = target.stunnedCount - 1
	end,
	function(deltaTime) end,
	function()
		effect.elapsedTime = 0
	end
