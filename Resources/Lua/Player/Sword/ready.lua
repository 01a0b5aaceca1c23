return Pose("ready")
