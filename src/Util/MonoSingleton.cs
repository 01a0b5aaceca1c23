/*
 * Non-generic base for singleton components, which lets SingletonBuilder reset them and order
 * duplicates by creation time.
 */
using System;
using UnityEngine;

namespace Util
{
	/// <summary>
	/// Mono singleton base.
	/// </summary>
	public abstract class MonoSingleton : MonoBehaviour
	{
		private long create_time_;
		
		protected MonoSingleton()
		{}
		
		public abstract void ResetInfo();
		
		public long CreateTime { get { return create_time_; } }
		
		public void SetCreateTime()
		{
			create_time_ = System.DateTime.UtcNow.Ticks;
		}
		
		public bool IsVailedCreateTIme()
		{
			// Zero means no creation time has been stamped yet.
			return 0L != create_time_;
		}
	}
}
