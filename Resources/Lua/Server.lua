-- The server's rules: it alone changes hp, effects and battle states (ServerActor.ChangeState goes
-- through the simulator, which tells the client); the client mirrors them.

-- One hit of the actor on its target at the given attack rate. A hit from a side (1 left, 2 up,
-- 3 right) is blocked when the target waits in battle idle with its stance on that side.
function Hit(actor, rate, side)
	local target = actor.target
	if target == nil or target.hp <= 0 then
		return
	end

	local damageType, amount = Formula(actor, target, rate)

	if side ~= nil and damageType ~= DamageType.Miss and target.currentStateName == "idle" and target:GetNumber("stance") == side then
		damageType = DamageType.Defence
		amount = math.floor(amount * BLOCK_FACTOR)
		target:ChangeState("block")
	end

	target:TakeDamage(actor, damageType, amount)
end
