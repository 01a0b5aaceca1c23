-- Builders for the chunks that states and actors return.

local function nothing() end

-- A state chunk's seven functions (init, initSkill, enter, exit, update, onAnimationEvent,
-- onTakeDamage) from the optional handlers initSkill, enter, update and event, each called with
-- the state's own table s (s.actor, s.skill) and the C# arguments; enter gets the parameters array
-- or nil.
function State(def)
	local s = {}
	local function call(name, ...)
		local handler = def[name]
		if handler ~= nil then
			handler(s, ...)
		end
	end
	return
		function(actor) s.actor = actor end,
		function(skill)
			s.skill = skill
			call("initSkill")
		end,
		function(parameters) call("enter", parameters) end,
		nothing,
		function(deltaTime) call("update", deltaTime) end,
		function(frame) call("event", frame) end,
		nothing
end

-- A state that only plays its animation.
function Pose(animation)
	return State{ enter = function(s) s.actor:PlayAnimation(animation) end }
end

-- An actor chunk's six functions (initialize, update, onStartBattle, onFinishBattle, onHitDamage,
-- onTakeDamage). def.folder/<key> is the script of each state in def.states and def.first the
-- state it starts in; the optional handlers init, start, finish and hit get the actor.
function Actor(def)
	local actor
	local function call(name)
		local handler = def[name]
		if handler ~= nil then
			handler(actor)
		end
	end
	return
		function(owner)
			actor = owner
			for _, key in ipairs(def.states) do
				actor:RegisterState(key, def.folder .. "/" .. key)
			end
			call("init")
			actor:ChangeStateForce(def.first)
		end,
		nothing,
		function() call("start") end,
		function() call("finish") end,
		function() call("hit") end,
		nothing
end
