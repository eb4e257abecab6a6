using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Character textures are tinted from a grey mask and an overlay, pixel by pixel, through the engine's Texture2D.
	public class EngineTests
	{
		[Fact]
		public void CharacterTextureTintsBrightPixelsAndClearsMarkedOnes()
		{
			var mask = new Texture2D(2, 1);
			mask.SetPixels(new[] { new Color(0.8f, 0.8f, 0.8f, 0.5f), new Color(0.8f, 0.8f, 0.8f, 1f) });
			var overlay = new Texture2D(2, 1);
			overlay.SetPixels(new[] { Color.clear, new Color(1f, 0f, 1f, 1f) });

			Texture2D result = TextureBuilder.GenerateCharacterTexture(mask, overlay, Color.red, Color.blue);

			Color[] pixels = result.GetPixels();
			Assert.Equal(new Color(0.5f, 0f, 0.5f, 1f), pixels[0]);
			Assert.Equal(Color.clear, pixels[1]);
		}
	}
}
