-- Balance values of the release build.
MOVE_SPEED = 5				-- run, units per second
CHARGE_SPEED = 8			-- charge at the target, units per second
CHARGE_DISTANCE = 1			-- the charge stops at this gap to the target
ATTACK_DELAY = 0.3			-- seconds in battle idle before the next auto attack
MONSTER_ATTACK_DELAY = 1.5	-- seconds in battle idle before a monster attacks
APPEARANCE_TIME = 3			-- seconds a monster's appearance plays before it is skipped
RAGE_MAX = 10000
RAGE_PER_HIT = 500
CRITICAL_FACTOR = 1.5
BLOCK_FACTOR = 0.2			-- share of the damage a block lets through
COUNTER_FACTOR = 2			-- attack rate of a counter
STUN_TIME = 2
ATTACK_UP_TIME = 10
ATTACK_UP_RATE = 0.2		-- share of base attack power added by AttackUp
CONSUMABLE_FACTOR = 1.2		-- attack or defence consumable
HEALING_RATE = 0.3			-- share of max hp the healing consumable restores
PVP_HP_FACTOR = 5
