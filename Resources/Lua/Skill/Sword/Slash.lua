-- One strong cut.
return Attack{ animation = "Slash", hits = { 20 }, finish = 45, rate = 1.8, cooldown = 4 }
