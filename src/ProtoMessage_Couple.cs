/*
 * Enumerations for couple status, divorce mode, and self-or-partner selection.
 */
using System;




public enum CoupleState
{

		Single,
		Marrying,
		Married,
}
public enum DivroceType
{

		Request = 0,
		Immediacy = 1,
}
public enum Current
{

		Self = 0,
		You = 1,
}
