-- A heavy blow that stuns the target.
return Attack{ animation = "Smash", hits = { 30 }, finish = 55, rate = 2.5, cooldown = 12, effect = "Stun" }
