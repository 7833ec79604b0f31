/*
 * Describes one sticker: its atlas, name, and normalized UV rectangle within the atlas texture.
 */
using UnityEngine;

public class Sticker
{
	float _u0;
	float _w;
	float _v0;
	float _h;
	
	readonly Atlas _atlas;
	readonly string _local_identifier;

	public Sticker(Atlas parent, string local_id, float u0, float v0, float w, float h)
	{
		_atlas = parent;
		_local_identifier = local_id;
		this._u0 = u0;
		this._w = w;
		this._v0 = v0;
		this._h = h;

		// The v origin is flipped from the top edge to the bottom edge. For y 0.25 and h 0.25, v0
		// becomes 0.5.
		this._v0 = (1 - v0-h); 
	}

	public Rect rect
	{
		get{return new Rect(_u0,_v0,_w,_h);}
	}

	public Atlas my_atlas
	{
		get {return _atlas;}
	}

	public string identifier
	{
		get{return _local_identifier;}
	}
}
