return Attack{ animation = "attack_up", hits = { 18 }, finish = 36, rate = 1 }
