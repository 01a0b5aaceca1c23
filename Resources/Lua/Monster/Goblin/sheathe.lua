return Pose("sheathe")
