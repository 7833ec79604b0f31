/*
 * Marks a field for XML binding with a dot-separated tag path, a bind type and a mandatory flag;
 * e.g. "a.b" gives the chain [a, b]. An empty source sets use_source_name, so the field's own name
 * is used instead.
 */
using System;



[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class XMLBind : Attribute{

	private string[] _xml_chain;
	private XMLBindType _bind_type;
	private bool _mandatory;
	public readonly bool use_source_name;// when true uses the field name as tagname


	public XMLBind(string source = "", XMLBindType bind_type = XMLBindType.single, bool mandatory = false )
	{
		_xml_chain = source.Split('.');
		_bind_type = bind_type;
		_mandatory = mandatory;
		use_source_name = source == String.Empty;
	}

	public string[] xml_chain
	{ get { return _xml_chain;}}

	public XMLBindType bind_type{ get{ return _bind_type;}}

	public bool mandatory{get{return _mandatory;}}
}
