-- A bot: the sword player's actor with auto attack always on.
local initialize, update, onStartBattle, onFinishBattle, onHitDamage, onTakeDamage = load(ResourceSystem.GetLua("Player/Sword/actor"))()

return
	function(actor)
		initialize(actor)
		if SERVER then
			actor.isAutoAttack = true
		end
	end,
	update, onStartBattle, onFinishBattle, onHitDamage, onTakeDamage
