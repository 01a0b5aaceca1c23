-- The tutorial: one top message per step. The stage ends a step on entering a room, once a battle
-- has started and after a won battle; the player is healed whenever hp runs low, so the tutorial
-- is always finished at the exit portal.
local MESSAGES = {
	"tutorial_message_1",	-- walk through the portal
	"tutorial_message_2",	-- walk up to the monster
	"tutorial_message_3",	-- use the skill buttons
	"tutorial_message_4",	-- won: on to the next room
	"tutorial_message_5",	-- walk up to the monster, try auto
	"tutorial_message_6",	-- a stance on the side of an attack blocks it and counters
	"tutorial_message_7",	-- won: on to the next room
	"tutorial_message_8",	-- walk into the exit portal
}

local tutorial
local step = 1

return
	function(stage)
		tutorial = stage
		tutorial:SetupTopMessage(MESSAGES[step])
	end,
	function(deltaTime)
		tutorial:TakeHealPlayer()
	end,
	function()
		if step < #MESSAGES then
			step = step + 1
			tutorial:SetupTopMessage(MESSAGES[step])
		end
	end
