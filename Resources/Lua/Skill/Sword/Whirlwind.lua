-- Three spinning cuts that raise the attacker's attack power.
return Attack{ animation = "Whirlwind", hits = { 15, 30, 45 }, finish = 60, rate = 0.8, cooldown = 8, buff = "AttackUp" }
