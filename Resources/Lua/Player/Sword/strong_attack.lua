-- Spends a full rage bar on two heavy hits.
return Attack{ animation = "strong_attack", hits = { 20, 40 }, finish = 60, rate = 2.5, rage = RAGE_MAX }
