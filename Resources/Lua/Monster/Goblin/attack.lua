return Attack{ animation = "attack", hits = { 30 }, finish = 50, rate = 1 }
