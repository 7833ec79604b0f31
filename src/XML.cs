/*
 * Fills objects from XML by reflection. Each public field marked with XMLBind names a tag path,
 * and the matching nodes are converted by field type, recursing into nested objects and list
 * items. parse skips leading comments and the declaration and hands the first real node to
 * process. Unparsable numbers, unknown bool words and unknown enum names give 0, false or the
 * field's existing value.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public static class XML
{

	#region Parsing definitions

	private static string _last_doc = string.Empty;


	static XML()
	{
		// The keys are uppercase because as_bool uppercases the trimmed text before lookup, so
		// "yes" and "Of course" both read as true.
		_bool_words_dict = new Dictionary<string, bool>();
		_bool_words_dict.Add("YES", true);
		_bool_words_dict.Add("TRUE", true);
		_bool_words_dict.Add("OF COURSE",true);
		_bool_words_dict.Add("NO", false);
		_bool_words_dict.Add("FALSE", false);
		_bool_words_dict.Add("NO WAY", false);
	}

	//main entry
	public static void parse(string definition_file, object obj)
	{

		XmlDocument doc = ResourceManager.get_xml_resource(definition_file);
		parse(doc, obj);

	}
	
	public static void parse(XmlDocument source, object obj)
	{		
		XmlNode target = source.FirstChild;
		
		while(target is XmlComment || target is XmlDeclaration)
			target = target.NextSibling; //skip comments and xml version markers

		process (target, obj);
	}

	//goes through list of class fields, filling them with xmlnodes values
	public static void process(XmlNode root, object obj)
	{
		Type who_am_i = obj.GetType();
		// GetFields with no arguments returns only public fields, so a marked private field is
		// never bound.
		FieldInfo[] my_fields = who_am_i.GetFields();
		foreach (FieldInfo bindable in my_fields) {
			XMLBind cfg = (XMLBind) Attribute.GetCustomAttribute(bindable, typeof(XMLBind));
			if(cfg == null)
				continue; //not a bindable field
			string[] attributes_to_bind = cfg.xml_chain;
			if(cfg.use_source_name){

				attributes_to_bind = new [] { bindable.Name };
			}
			//try to find node
			XmlNode[] target_nodes = find_nodes_by_path(root,  attributes_to_bind );
			//found

			if(target_nodes != null && target_nodes.Length > 0 ){

				// single and datalist use only the first matching node; list uses all of them.
				switch (cfg.bind_type) {
					case XMLBindType.single:
						process_single_field(obj, bindable, target_nodes[0]);
						break;

					case XMLBindType.list:
						process_list (obj, bindable, target_nodes);
						break;
						
					case XMLBindType.datalist:
						process_datalist (obj, bindable, target_nodes[0]);
						break;
						
					default:
						break;
				}
			}
			else if(cfg.mandatory){ // no node in cfu (for this class), but is marked as mandatory
				// A missing optional field keeps its current value. A missing mandatory one only
				// logs a warning and parsing goes on.
				Debug.LogWarning ("Error! Mandatory field " + bindable.Name + " not defined in XML while parsing class '" + root.Name + "'");
			}
		}



	}

	//gets the nested children of node in accordance with tag path
	private static XmlNode[] find_nodes_by_path(this XmlNode node, params string[] tag_path)
	{
		
		string path_here = tag_path[0];
		// The XmlNode indexer returns only the first child element with that name, so each step of
		// the path follows the first match.
		XmlElement target = node[path_here];
		if(target == null)
			return null; //dead end
		
		XmlNode parent=node;	
		string traveled_path = path_here;
		for (int i = 1; i < tag_path.Length; i++) {
			traveled_path += "."+ tag_path[i];
			parent = target;
			target = target[tag_path[i]];
			if(target == null){ //dead end
				return null;
			}
		}
		//path traversed. Find all the children with the name of the last tag
		XmlNode[] result = parent.find_children(tag_path[tag_path.Length-1]);
		// Only the last tag is collected in full: for the path a.b.c, the first a and its first b
		// are walked, then every c directly under that b is returned.
		return result;
	}


	//finds all the childen with the given name
	private static XmlNode[] find_children(this XmlNode node, string id)
	{
		List<XmlNode> continers = new List<XmlNode>();
		XmlNodeList children = node.ChildNodes;
		for (int i=0; i < children.Count; i++) {
			XmlNode child = children[i];
			if(child.Name == id) //found
				continers.Add(child);
		}
		return continers.ToArray();
	}
	

	//fill the field with a single XmlNode content. Can be any type
	private static void process_single_field(object obj, FieldInfo field , XmlNode the_node)
	{
		Type type = field.FieldType;

		if(field.FieldType == typeof(string))
		{
			field.SetValue(obj, the_node.as_string());
		}

		else if (field.FieldType == typeof(int) || field.FieldType == typeof(Nullable<int>)) {
			// as_int gives 0 on failure, so a Nullable<int> field receives 0 rather than null.
			field.SetValue(obj, the_node.as_int());
		}

		else if (field.FieldType == typeof(float)) {
			field.SetValue(obj, the_node.as_float());
		}		

		else if (field.FieldType == typeof(bool)) {
			field.SetValue(obj, the_node.as_bool());
		}
		//special types routine
		else if (field.FieldType.IsEnum){
			// A null result means the enum name was not found, and the field keeps its previous
			// value.
			object result = the_node.as_enum(field.FieldType);
			if(result != null)
				field.SetValue(obj, result);
		}
		else {
			// Any other type is built with its parameterless constructor and filled by recursing
			// into this node, so the type must have such a constructor.
			object nested_obj = Activator.CreateInstance(type);
			process(the_node, nested_obj);
			field.SetValue(obj, nested_obj);
		}
	}

	private static void process_list(object obj, FieldInfo list_field, XmlNode[] node_list)
	{


		if (list_field.FieldType == typeof(List<string>)) {

			List<string> dl = new List<string>();

			foreach (XmlNode node in node_list) {
				string q =  node.as_string();
				if(q != null)
				dl.Add(q);
			}
			list_field.SetValue (obj, dl);
		}
		//int list
		else if (list_field.FieldType == typeof(List<int>)) {
			List<int> ql = new List<int>();
			foreach (XmlNode node in node_list) {
				int val = node.as_int();
				ql.Add (val);
			}
			list_field.SetValue (obj, ql);
		}
		//generic (list<xmlbjectypes>)
		else {
			// The element type comes from the first generic argument. Each node becomes a new
			// element filled by recursion, and the new list replaces the field's previous value.
			Type itemType = list_field.FieldType.GetGenericArguments()[0];
			Type listType = typeof(List<>);
			Type filledListType = listType.MakeGenericType(itemType);
			ConstructorInfo ci = filledListType.GetConstructor(Type.EmptyTypes);
			var dy = (System.Collections.IList)ci.Invoke(null);
			
			foreach (XmlNode node in node_list) {
				object nested_obj = Activator.CreateInstance(itemType);
				process (node, nested_obj);
				dy.Add(nested_obj);
			}
			
			list_field.SetValue (obj, dy);
		}
	}
	
	//like "list" but with default object type
	private static void process_datalist(object obj, FieldInfo datalist_field, XmlNode source_node)
	{
		if(datalist_field.FieldType != typeof(Datalist))
		{
			throw new NotImplementedException("Datalist binding only supports objects of type Datalist for now ");
		}



		Datalist datalist = new Datalist ();

		foreach (XmlNode node in source_node.ChildNodes) {
			// Each child's name becomes a key with its trimmed text as the value; a repeated name
			// overwrites the earlier entry.
			datalist[node.Name] = node.InnerText.Trim();
		}


		datalist_field.SetValue (obj, datalist);
	}
	
	 #endregion 
	//string tools
	private static string as_string(this XmlNode node)
	{
		return node.InnerText.Trim();
	}

	private static Dictionary<string, bool> _bool_words_dict;
	private static bool as_bool(this XmlNode node)
	{
		// Unknown words, including digits such as "1", log a message and give false.
		var strVal = node.InnerText.Trim().ToUpper();
		
		if(!_bool_words_dict.ContainsKey(strVal))
		{
			Debug.Log("Warning! Conversion of " + node.InnerText + " to bool in node " + node.Name + "failed");
			return false;
		}		
		return _bool_words_dict[strVal];
	}

	private static object as_enum(this XmlNode node, Type enum_type)
	{
		var str = node.InnerText.Trim();
		object result = null;
		try {
			// Enum.Parse is case-sensitive here and also accepts numeric strings, so "2" yields
			// the value 2 even when no member has it.
			result = Enum.Parse(enum_type, str);
		}  catch (ArgumentException) {
			Debug.LogError("could not find member " + str + " in enum of type " + enum_type.Name + " in document " + node.OwnerDocument.Name);
			return null;
		}
		return result;
	}
	/// <summary>
	/// A leading "+" is stripped, e.g. "+5" gives 5. Unparsable text silently gives 0, and the
	/// decimal point is a dot whatever the device's culture.
	/// </summary>
	private static float as_float(this XmlNode node)
	{
		
		float num_value = 0f;
		string str = node.InnerText.Trim();		
		str = str.Replace("+",  String.Empty);
		// AllowThousands lets a comma group digits; e.g. "1,250.5" gives 1250.5.
		float.TryParse(str , System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out num_value);
		return num_value;
	}
	
	private static int as_int(this XmlNode node)
	{
		
		int num_value = 0;
		string str = node.InnerText.Trim();
		str = str.Replace("+",  String.Empty);
		// Unlike as_float, this parses with the current culture; e.g. "+12" gives 12, while "1.5"
		// fails and gives 0.
		int.TryParse(str , out num_value);
		return num_value;
	}
}
