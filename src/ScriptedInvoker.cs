/*
 * Carries a required method name and its named string parameters, both filled from XML.
 */
using UnityEngine;
public class ScriptedInvoker{



	[XMLBind (mandatory: true)]
	public string method = string.Empty;

	[XMLBind ("params", bind_type: XMLBindType.datalist)]
	public Datalist parameters = new Datalist ();
}
