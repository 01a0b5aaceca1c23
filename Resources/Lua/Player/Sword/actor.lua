-- The sword player. Skills work only in battle; each hit it lands builds rage.
return Actor{
	folder = "Player/Sword",
	states = { "nonbattle_idle", "run", "charge", "ready", "idle", "attack_left", "attack_up", "attack_right",
		"strong_attack", "block", "counter", "death" },
	first = "nonbattle_idle",
	init = function(actor)
		ApplyAbility(actor)
		actor.skillController:Lock()
	end,
	start = function(actor)
		actor.skillController:Unlock()
		if SERVER then
			actor:ChangeState("idle")
		end
	end,
	finish = function(actor)
		actor.skillController:Lock()
		if SERVER and actor.hp > 0 then
			actor:ChangeState("nonbattle_idle")
		end
	end,
	hit = function(actor)
		actor:AddRagePoint(RAGE_PER_HIT)
	end,
}
