return Attack{ animation = "attack_right", hits = { 18 }, finish = 36, rate = 1 }
