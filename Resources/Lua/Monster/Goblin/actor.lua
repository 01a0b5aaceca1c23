-- A goblin: waits with its weapon sheathed, fights from battle idle, waits ready after a battle it
-- survived.
return Actor{
	folder = "Monster/Goblin",
	states = { "sheathe", "appearance", "ready", "idle", "attack", "death" },
	first = "sheathe",
	start = function(actor)
		if SERVER then
			actor:ChangeState("idle")
		end
	end,
	finish = function(actor)
		if SERVER and actor.hp > 0 then
			actor:ChangeState("ready")
		end
	end,
}
