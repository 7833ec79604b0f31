/*
 * Checks how sticker atlases map named sub-images onto renderers, reading back the material's
 * texture offset and scale as a UV rectangle. One test places stickers through components on
 * renderers; the other parses sticker descriptions directly and works the expected rectangles out
 * from pixel numbers.
 */
using UnityEngine;
using Xunit;

public class AtlasTests
{
	static Renderer Sprite(string atlas)
	{
		Renderer renderer = new GameObject("sprite").AddComponent<MeshRenderer>();
		renderer.sharedMaterial = Resources.Load<Material>(atlas);
		return renderer;
	}

	static Rect Shown(Renderer r)
	{
		// Offset is the shown part's lower-left corner in UV space and scale its size, so together
		// they form the sticker's rectangle.
		Vector2 offset = r.sharedMaterial.mainTextureOffset, scale = r.sharedMaterial.mainTextureScale;
		return new Rect(offset.x, offset.y, scale.x, scale.y);
	}

	[Fact]
	public void A_registered_atlas_puts_chosen_random_and_delayed_stickers_on_renderers()
	{
		World.Reset();
		new GameObject("atlases").AddComponent<AtlasRegistrator>().atlas_paths = new[] { "chunkz" };
		Renderer one = Sprite("chunkz"), either = Sprite("chunkz"), random = Sprite("chunkz"), delayed = Sprite("chunkz");
		one.gameObject.AddComponent<SelectStickerOnStart>().sticker_id = "chunk_c";
		// A semicolon-separated id lists alternatives, and either resulting rectangle is accepted.
		either.gameObject.AddComponent<SelectStickerOnStart>().sticker_id = "chunk_a;chunk_b";
		random.gameObject.AddComponent<RandomSticker>().min = 2;
		delayed.gameObject.AddComponent<DelayedTexerTest>().sticker_identifier = "chunk_c";
		delayed.gameObject.AddComponent<TexerUnitTest>();
		World.Run(20);

		Rect c = new Rect(0.5f, 0f, 0.5f, 0.5f);
		Assert.Equal(c, Shown(one));
		Assert.Contains(Shown(either), new[] { new Rect(0f, 0.5f, 0.25f, 0.5f), new Rect(0.25f, 0.5f, 0.25f, 0.5f) });
		Assert.Equal(c, Shown(random));
		// The delayed sticker leaves the full texture in place until Space is pressed.
		Assert.Equal(new Rect(0f, 0f, 1f, 1f), Shown(delayed));

		Input.Press(KeyCode.Space);
		World.Run(1);
		Assert.Equal(c, Shown(delayed));
	}

	[Fact]
	public void Descriptions_give_flipped_uv_rects_on_the_texture_or_the_stated_page_and_skip_other_lines()
	{
		const string line = "I am image number 0,  and I live at 256,512, on page 0 I am 128 wide, and 256high , my filename is x.png\r\n";
		World.Reset();
		Atlas atlas = new Atlas("a", new Material((Shader)null) { mainTexture = new Texture2D(1024, 1024) });
		atlas.parse_stickers(line + "\njunk|line\n");
		// On the 1024 texture: x 256/1024=0.25, width 128/1024=0.125, height 256/1024=0.25, and y
		// is flipped: 1-(512+256)/1024=0.25.
		Assert.Equal(new Rect(0.25f, 0.25f, 0.125f, 0.25f), atlas.get_sticker("x").rect);
		Assert.Null(atlas.get_sticker("junk"));
		// With a single sticker parsed, the random pick can only be that one.
		Assert.Same(atlas.get_sticker("x"), atlas.random_sticker());

		atlas.parse_stickers("twidth 512\ntheight 2048\n" + line);
		// The header sizes replace the texture's: x 256/512=0.5, width 128/512=0.25, height
		// 256/2048=0.125, y 1-(512+256)/2048=0.625.
		Assert.Equal(new Rect(0.5f, 0.625f, 0.25f, 0.125f), atlas.get_sticker("x").rect);

		Texer.register_atlas("chunkz");
		Renderer renderer = Sprite("chunkz");
		Texer.enforce(renderer, "chunk_b");
		Texer.enforce(renderer, "none");
		// Enforcing an unknown id leaves the previous sticker in place.
		Assert.Equal(new Rect(0.25f, 0.5f, 0.25f, 0.5f), Shown(renderer));
	}
}
