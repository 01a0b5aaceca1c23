/*
 * Subclasses supply the reply type and server path; CreateAckInstance builds an empty reply of
 * that type by reflection.
 */
using System;
using UnityEngine;

namespace Network.Packets
{
	public abstract class Req
	{
		public abstract Type ackType { get; }
		public abstract string webPage { get; }

		public object CreateAckInstance() { return Activator.CreateInstance(this.ackType); }
	}
}
