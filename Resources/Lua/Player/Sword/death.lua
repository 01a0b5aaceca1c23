return Pose("death")
