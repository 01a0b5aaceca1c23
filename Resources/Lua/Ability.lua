-- Passive abilities. Ability_<id>(actor, level, grade) returns the ability's values counted from 0
-- (the {0}, {1}... of its description); ApplyAbility adds value 0 to the stat each ability raises.
function Ability_60001(actor, level, grade)
	return { [0] = level * 2 + grade * 5 }
end

function Ability_60002(actor, level, grade)
	return { [0] = level * 2 + grade * 5 }
end

local STATS = { [60001] = "attackPowerAbility", [60002] = "defenceAbility" }

function ApplyAbility(actor)
	for id, stat in pairs(STATS) do
		local level = actor:GetAbilityLevel(id)
		if level >= 0 then
			actor[stat] = actor[stat] + _G["Ability_" .. id](actor, level, actor:GetAbilityGrade(id))[0]
		end
	end
end
