return Attack{ animation = "attack_left", hits = { 18 }, finish = 36, rate = 1 }
