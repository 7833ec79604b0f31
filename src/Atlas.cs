/*
 * Holds the stickers of one texture atlas as normalized rectangles. They are looked up by name
 * through a dictionary, and random picks come from a list. parse_stickers fills both from a text
 * description, using the material's texture size unless the text gives its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Atlas 
{
	readonly List<Sticker> _stickerlist = new List<Sticker>();
	readonly Dictionary<string, Sticker> _stickers = new Dictionary<string, Sticker>();

	public Material related_material { get; private set; }
	public string id { get; private set; }

	public Atlas(string id, Material mat)
	{
		this.id = id;
		this.related_material = mat;
	}
	
	/// <summary>
	/// Adds only to the lookup table, so a sticker defined here is not among random_sticker's
	/// picks.
	/// </summary>
	public void define_sticker(string id, Sticker s)
	{
		_stickers[id] = s;
	}

	public Sticker get_sticker(string id)
	{
		// Returns null when the id is unknown.
		Sticker ret;
		_stickers.TryGetValue(id, out ret);
		return ret;
	}

	public Sticker random_sticker(int min = 0, int max = int.MaxValue) 
	{
		return _stickerlist.GetRandom(min, max);
	}

	/// <summary>
	/// The random-pick list is cleared too.
	/// </summary>
	public void clear_all()
	{
		this.related_material = null;
		_stickers.Clear();
		_stickerlist.Clear();
	}

	public void parse_stickers(string text)
	{
		float page_w = related_material.mainTexture.width;
		float page_h = related_material.mainTexture.height;

		// These replacements turn each descriptive line into five '|' fields: index, "x,y", width,
		// height and filename.
		text = text.Replace("I am image number ", string.Empty);
		text = text.Replace(",  and I live at ", "|");
		text = text.Replace(", on page 0 I am ", "|");
		text = text.Replace(" wide, and ", "|");
		text = text.Replace("high , my filename is ", "|");
		text = text.Replace("\r", string.Empty);

		var lines = text.Split('\n');

		var start_id = 0;

		var temp = string.Empty;

		// Optional leading "twidth N" and "theight N" lines override the texture size used for
		// normalizing.
		if(lines[start_id].Contains("twidth"))
		{
			temp = lines[start_id].Replace("twidth ", string.Empty);
			page_w = float.Parse(temp);
			start_id += 1;
		}
		if(lines[start_id].Contains("theight"))
		{
			temp = lines[start_id].Replace("theight ", string.Empty);
			page_h = float.Parse(temp);
			start_id += 1;
		}

		for(int i = start_id; i < lines.Length; i++)
		{
			var l = lines[i];
			var parts = l.Split('|');

			// Lines without exactly five fields, such as blank ones, are skipped.
			if(parts.Length != 5)
				continue;

			var sposition = parts[1].Split(',');
			int x_raw = sposition[0].ToInt();
			int y_raw = sposition[1].ToInt();
			int w_raw = parts[2].ToInt();
			int h_raw = parts[3].ToInt();
			var fname = parts[4];
			fname = fname.Substring(0,fname.LastIndexOf("."));

			// Pixel values become fractions of the page. For example, x 256 on a page 1024 wide
			// gives 0.25.
			var sticker = new Sticker(this, fname,
				x_raw/page_w, 
				y_raw/page_h, 
				w_raw/page_w, 
				h_raw/page_h);

			// A repeated filename replaces the earlier lookup entry, but both entries stay in the
			// random list.
			_stickers[fname] = sticker;
			_stickerlist.Add(sticker);
		}
	}


}
