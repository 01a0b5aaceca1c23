-- Combat formulas. A stat becomes a percentage that grows ever slower: stat / (stat + base) * 100.
local function Rate(stat, base)
	if stat <= 0 then
		return 0
	end
	return stat / (stat + base) * 100
end

function GetPenetrationRate(penetration) return Rate(penetration, 100) end
function GetCriticalRate(critical) return Rate(critical, 100) end
function GetAccuracyRate(accuracy) return Rate(accuracy, 5) end
function GetDefenceRate(defence) return Rate(defence, 100) end
function GetCriticalEvasionRate(criticalDefence) return Rate(criticalDefence, 100) end
function GetEvasionRate(evasion) return Rate(evasion, 100) end

-- Damage of one hit of caster on target at the given attack rate: (damageType, amount).
function Formula(caster, target, rate)
	local hitChance = GetAccuracyRate(caster.accuracy) * (1 - GetEvasionRate(target.evasion) / 100)
	if math.random() * 100 >= hitChance then
		return DamageType.Miss, 0
	end

	local reduction = math.max(0, GetDefenceRate(target.defence) - GetPenetrationRate(caster.penetration))
	local damage = caster.attackPower * rate * caster.attackFactor * (1 - reduction / 100) * target.damageFactor
	local damageType = DamageType.Physics

	local criticalChance = GetCriticalRate(caster.critical) - GetCriticalEvasionRate(target.criticalDefence)
	if math.random() * 100 < criticalChance then
		damage = damage * CRITICAL_FACTOR
		damageType = DamageType.Critical
	end

	return damageType, math.max(1, math.floor(damage))
end

-- Attack power weighted by how often hits land, crit and pierce.
function BattlePower(actor)
	local hit = GetAccuracyRate(actor.accuracy) / 100
	local critical = 1 + GetCriticalRate(actor.critical) / 100 * (CRITICAL_FACTOR - 1)
	local penetration = 1 + GetPenetrationRate(actor.penetration) / 100
	return math.floor(actor.attackPower * hit * critical * penetration * 10)
end

-- Hp weighted by how much damage defence and evasion keep off.
function SurvivalPower(actor)
	local defence = 1 - GetDefenceRate(actor.defence) / 100
	local evasion = 1 - GetEvasionRate(actor.evasion) / 100
	return math.floor(actor.maxHp / (defence * evasion))
end

-- A player against a player: more hp, so that a fight lasts.
function CalculatePvpStats(stats)
	stats.hp = stats.hp * PVP_HP_FACTOR
end
