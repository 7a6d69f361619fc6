/*
 * Attribute for native-callback methods; its type argument is accepted but not stored.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
		public MonoPInvokeCallbackAttribute (Type type)
		{
		}
}
