/*
 * Holds a key, two values and a message text as one record; the constructor sets all four fields.
 */
using UnityEngine;

namespace Security
{
	public class SecurityMessage
	{
		object key_;
		object org_value_;
		object enc_value_;
		string message_ = string.Empty;
		
		public SecurityMessage(object key, object org_value, object enc_value, string message)
		{
			key_		= key;
			org_value_	= org_value;
			enc_value_	= enc_value;
			message_	= message;
		}
	}
}
