/*
 * Shows a glove image for a rank-point value. Start fixes myRP at 30000, finds the sprite named
 * comp_gloveImg under its parent and loads image/glove/glove_ followed by the code gloveKind
 * returns. gloveKind splits the ascending RPLIST thresholds into tiers of five, each giving a
 * letter and a step from 5 down to 1.
 */
using UnityEngine;

public class comp_glove : MonoBehaviour
{
	private GameObject go;

	private Component[] spriteArray;

	private AutoSprite gloveImg;

	private int myRP;

	/// <summary>
	/// Ascending inclusive upper bounds: indexes 0 to 4 give the first tier, 5 to 9 the next, and
	/// so on up to 24, while values above index 24 form the last tier, whose steps use indexes 25
	/// to 28.
	/// </summary>
	private int[] RPLIST = new int[]
	{
		69,
		149,
		259,
		409,
		599,
		899,
		1409,
		1929,
		2499,
		3199,
		3899,
		4599,
		5999,
		7799,
		9899,
		11899,
		13199,
		14499,
		15799,
		20099,
		25699,
		29699,
		34399,
		39399,
		44799,
		50999,
		57499,
		63999,
		69999
	};

	private void Start()
	{
		// With 30000 gloveKind returns d3, since 30000 lies above RPLIST[21] (29699) and at most
		// RPLIST[22] (34399), so the loaded path is image/glove/glove_d3.
		this.myRP = 30000;
		this.go = base.transform.parent.gameObject;
		this.spriteArray = this.go.GetComponentsInChildren(typeof(AutoSprite), true);
		for (int i = 0; i < this.spriteArray.Length; i++)
		{
			AutoSprite autoSprite = (AutoSprite)this.spriteArray[i];
			if (autoSprite.name == "comp_gloveImg")
			{
				this.gloveImg = autoSprite;
				string path = string.Format("image/glove/glove_{0}", this.gloveKind(this.myRP));
				Texture tex = (Texture2D)Resources.Load(path, typeof(Texture2D));
				this.gloveImg.renderer.material.SetTexture("_MainTex", tex);
			}
		}
	}

	/// <summary>
	/// Bounds are inclusive above and exclusive below, and a lower value within a tier gives a
	/// higher step: 69 or less, including zero and negatives, gives y5, 70 to 149 gives y4, and 150
	/// gives y3.
	/// </summary>
	private string gloveKind(int rp)
	{
		string text = string.Empty;
		int num = 0;
		if (rp <= this.RPLIST[4])
		{
			text = "y";
			if (rp <= this.RPLIST[0])
			{
				num = 5;
			}
			else if (rp > this.RPLIST[0] && rp <= this.RPLIST[1])
			{
				num = 4;
			}
			else if (rp > this.RPLIST[1] && rp <= this.RPLIST[2])
			{
				num = 3;
			}
			else if (rp > this.RPLIST[2] && rp <= this.RPLIST[3])
			{
				num = 2;
			}
			else if (rp > this.RPLIST[3] && rp <= this.RPLIST[4])
			{
				num = 1;
			}
		}
		else if (rp > this.RPLIST[4] && rp <= this.RPLIST[9])
		{
			text = "g";
			if (rp > this.RPLIST[4] && rp <= this.RPLIST[5])
			{
				num = 5;
			}
			else if (rp > this.RPLIST[5] && rp <= this.RPLIST[6])
			{
				num = 4;
			}
			else if (rp > this.RPLIST[6] && rp <= this.RPLIST[7])
			{
				num = 3;
			}
			else if (rp > this.RPLIST[7] && rp <= this.RPLIST[8])
			{
				num = 2;
			}
			else if (rp > this.RPLIST[8] && rp <= this.RPLIST[9])
			{
				num = 1;
			}
		}
		else if (rp > this.RPLIST[9] && rp <= this.RPLIST[14])
		{
			text = "b";
			if (rp > this.RPLIST[9] && rp <= this.RPLIST[10])
			{
				num = 5;
			}
			else if (rp > this.RPLIST[10] && rp <= this.RPLIST[11])
			{
				num = 4;
			}
			else if (rp > this.RPLIST[11] && rp <= this.RPLIST[12])
			{
				num = 3;
			}
			else if (rp > this.RPLIST[12] && rp <= this.RPLIST[13])
			{
				num = 2;
			}
			else if (rp > this.RPLIST[13] && rp <= this.RPLIST[14])
			{
				num = 1;
			}
		}
		else if (rp > this.RPLIST[14] && rp <= this.RPLIST[19])
		{
			text = "r";
			if (rp > this.RPLIST[14] && rp <= this.RPLIST[15])
			{
				num = 5;
			}
			else if (rp > this.RPLIST[15] && rp <= this.RPLIST[16])
			{
				num = 4;
			}
			else if (rp > this.RPLIST[16] && rp <= this.RPLIST[17])
			{
				num = 3;
			}
			else if (rp > this.RPLIST[17] && rp <= this.RPLIST[18])
			{
				num = 2;
			}
			else if (rp > this.RPLIST[18] && rp <= this.RPLIST[19])
			{
				num = 1;
			}
		}
		else if (rp > this.RPLIST[19] && rp <= this.RPLIST[24])
		{
			text = "d";
			if (rp > this.RPLIST[19] && rp <= this.RPLIST[20])
			{
				num = 5;
			}
			else if (rp > this.RPLIST[20] && rp <= this.RPLIST[21])
			{
				num = 4;
			}
			else if (rp > this.RPLIST[21] && rp <= this.RPLIST[22])
			{
				num = 3;
			}
			else if (rp > this.RPLIST[22] && rp <= this.RPLIST[23])
			{
				num = 2;
			}
			else if (rp > this.RPLIST[23] && rp <= this.RPLIST[24])
			{
				num = 1;
			}
		}
		else if (rp > this.RPLIST[24])
		{
			text = "m";
			if (rp > this.RPLIST[24] && rp <= this.RPLIST[25])
			{
				num = 5;
			}
			else if (rp > this.RPLIST[25] && rp <= this.RPLIST[26])
			{
				num = 4;
			}
			else if (rp > this.RPLIST[26] && rp <= this.RPLIST[27])
			{
				num = 3;
			}
			else if (rp > this.RPLIST[27] && rp <= this.RPLIST[28])
			{
				num = 2;
			}
			else if (rp > this.RPLIST[28])
			{
				num = 1;
			}
		}
		text = string.Format("{0}{1}", text, num);
		return text;
	}
}
