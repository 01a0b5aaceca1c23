-- C# types that only the client uses.
Messenger = luanet.import_type("Messenger")
MessengerMode = luanet.import_type("MessengerMode")
