/*
 * Lists four login failure kinds, numbered from zero in declared order.
 */
using System;

namespace TelsaLor.Metadata.Enum
{
	public enum FailedLoginReasonEnum
	{
		CustomMessage,
		InvalidLogin,
		ForcedUpdate,
		GenericException
	}
}
