using UnityEngine;
using System;
using System.Timers;
using System.Collections.Generic;

namespace Security
{
	public class SecurityManager
	{
		public delegate void OnNotifySecurityMessage(List<SecurityMessage> cont_message);
		
		private List<SecurityMessage> cont_message_ = new List<SecurityMessage>();
		private System.Random random_ = new System.Random();
		private System.Timers.Timer timer_ = new System.Timers.Timer();

		private SecurityManager()
		{
			// Interval is fixed once per instance, somewhere from 3000 to 6999 milliseconds,
			// because Next excludes its upper bound.
			timer_.Interval = random_.Next(3000, 7000);
			timer_.Elapsed += OnTimer;
		}
		
		private static SecurityManager	instance_ = null;
		public static SecurityManager Instance
		{
			get
			{
				if(instance_ == null) {
					instance_ = new SecurityManager();
				}
				return instance_;
			}
		}
		
		public OnNotifySecurityMessage onNotifySecurityDelegate { get; set; }

		public void Start()
		{
			// Elapsed fires on a thread-pool thread, so the listener runs off Unity's main thread.
			timer_.Start();
		}
		
		public void AddMessage(object key, object org_value, object enc_value, string message)
		{
			// The timer reads the list on a pool thread, so it is changed and copied under a lock.
			lock (cont_message_)
			{
				cont_message_.Add(new SecurityMessage(key, org_value, enc_value, message));
			}
		}        
		
		public int Random(int max_value)
		{
			return random_.Next(max_value);
		}
		
		private void OnTimer(object sender, ElapsedEventArgs event_args)
		{
			// No call when nothing is queued or no listener is set.
			if(cont_message_.Count == 0 || onNotifySecurityDelegate == null)
				return;
			
			// Passes a copy of the list; messages are never removed, so each tick reports every
			// message so far.
			List<SecurityMessage> cont_message;
			lock (cont_message_)
			{
				cont_message = new List<SecurityMessage>(cont_message_);
			}
			onNotifySecurityDelegate(cont_message);
		}
	}
}
