-- What only the client does: movement and messages to the UI.

-- Turns the actor to its move direction and moves it along at the given speed.
function Move(actor, speed, deltaTime)
	local direction = actor.moveDirection
	if direction.x ~= 0 or direction.z ~= 0 then
		actor:UpdateRotate(direction, 1)
		actor:UpdateMove(direction, speed * deltaTime)
	end
end

function Broadcast(event)
	Messenger.Broadcast(event, MessengerMode.DONT_REQUIRE_LISTENER)
end
