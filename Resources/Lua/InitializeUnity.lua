-- Binds the game's C# types that scripts on both sides use.
luanet.load_assembly("Game")
ResourceSystem = luanet.import_type("ResourceSystem")
