-- Attack power up by a share of the base attack power for a while; applying it again starts the
-- time over.
local target, effect, bonus
return
	function(caster, owner, self)
		target = owner
		effect = self
		effect.durationTime = ATTACK_UP_TIME
	end,
	function()
		bonus = math.floor(target.attackPowerBase * ATTACK_UP_RATE)
		target.attackPowerEffect = target.attackPowerEffect + bonus
	end,
	function()
		target.attackPowerEffect = target.attackPowerEffect - bonus
	end,
	function(deltaTime) end,
	function()
		effect.elapsedTime = 0
	end
