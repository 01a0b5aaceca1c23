return Pose("nonbattle_idle")
