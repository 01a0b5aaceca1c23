-- C# types that only the server's rules use.
DamageType = luanet.import_type("DamageType")
