-- Consumables: consumable_<type>(actor), type as ConsumableType in lower case. Experience needs
-- no script: the exp reward is doubled in C#.
function consumable_attack(actor)
	actor.consumableFactorAttack = CONSUMABLE_FACTOR
end

function consumable_defence(actor)
	actor.consumableFactorDefence = CONSUMABLE_FACTOR
end

-- Used after a won battle, when hp can only be set directly.
function consumable_healing(actor)
	actor.hp = math.min(actor.maxHp, actor.hp + math.floor(actor.maxHp * HEALING_RATE))
end
