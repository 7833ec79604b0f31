/*
 * XML-bound condition on a named variable, where each bound stays null unless it is set.
 */
using UnityEngine;
using System;

[Serializable]
public class VariableCondition
{
	[XMLBind]
	public string variable;
	[XMLBind]
	public int? at_least = null;
	[XMLBind]
	public int? at_most = null;
	[XMLBind]
	public int? precisely = null;
}
