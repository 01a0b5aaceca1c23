return Attack{ animation = "counter", hits = { 15 }, finish = 40, rate = COUNTER_FACTOR }
