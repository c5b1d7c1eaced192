/*
 * Lists blend operations, numbered from zero in declaration order.
 */
using UnityEngine;


public enum BlendMode
{
	Copy,
	Multiply,
	MultiplyDouble,
	Add,
	AddSmoooth,
	Blend,
}
