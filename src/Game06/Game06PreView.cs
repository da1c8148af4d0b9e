/*
 * Drives a two-row preview panel of UISprite and UILabel widgets from numeric codes. Each
 * CalculatePreview method parses a string code and maps it through if/else tables into a two-entry
 * string array. It then positions, re-sprites and shows child widgets of PreView_Up or
 * PreView_Down to match. PreviewInit must run first to cache those widgets by name, and
 * PreviewReset hides them and clears isFirstJok between rounds. CalculatePreview01 fills the upper
 * row, CalculatePreview02 the lower row, and CalculatePreview03 rebuilds the upper row;
 * isFirstJok, set by 01, makes 02 run both of its tables. When a mapped array's second entry is
 * empty, Game06Center.SetReport is called instead of drawing.
 */
using UnityEngine;

namespace Game06
{
	/// <summary>
	/// A MonoBehaviour whose public fields GameCenter, PreView_Up, PreView_Down and ForTwoImg have
	/// to be assigned before PreviewInit and PreviewReset run, because both dereference them
	/// without checks.
	/// </summary>
	public class Game06PreView : MonoBehaviour
	{
		/// <summary>
		/// Parsed from Area_S on each active call. CalculatePreview02 uses 1 or 2 to pick which
		/// table runs, and CalculatePreview03 uses it to choose between its Area 1 and Area 2
		/// tables. Any other value leaves those methods drawing only their row header change.
		/// </summary>
		private int Area;

		/// <summary>
		/// Code read by CalculatePreview01. Both of its tables split it into num1 / 10, matched for
		/// 0 to 13, and num1 % 10, matched for 0 to 3. A quotient of 0 matches any remainder
		/// because it is tested before the remainder.
		/// </summary>
		private int num1;

		/// <summary>
		/// Code read by CalculatePreview02. It is split by the same quotient and remainder rules as
		/// num1, and both lower-row tables use it.
		/// </summary>
		private int num2;

		/// <summary>
		/// Code read by CalculatePreview03. The Area 1 table pairs quotients (2-3, 4-5, ...) under
		/// remainders 0 to 3. The Area 2 table buckets the quotient into ranges 0-3, 4-7, 8-11 and
		/// 12-13.
		/// </summary>
		private int num6;

		/// <summary>
		/// Stored on every call. Each CalculatePreview method draws only for its own value (1, 2 or
		/// 3), although CalculatePreview03 hides upper-row widgets before it checks.
		/// </summary>
		private int BetCount;

		/// <summary>
		/// Its SetReport is called in place of drawing whenever a mapping leaves the second array
		/// entry empty.
		/// </summary>
		public Game06Center GameCenter;

		/// <summary>
		/// Working state for CalculatePreview01. [0] picks the label text. [1] picks the sprite by
		/// its first character, or, in the first table, the two-sprite layout when it is longer
		/// than one character. The second table overwrites it within the same call. It is never
		/// cleared, so a code that matches no branch leaves the previous entries in place.
		/// </summary>
		private string[] num5_cardState = new string[]
		{
			string.Empty,
			string.Empty
		};

		/// <summary>
		/// Working state for CalculatePreview02, shared by both of its tables. When both tables
		/// run, the second one overwrites the first table's result after that result has been
		/// drawn.
		/// </summary>
		private string[] num7_cardState = new string[]
		{
			string.Empty,
			string.Empty
		};

		/// <summary>
		/// Working state for CalculatePreview03. Unlike the other two arrays, [1] is compared as a
		/// whole string ("01", "23" or "0123") to choose a layout, and [0] is copied directly into
		/// a label.
		/// </summary>
		private string[] num2_cardState = new string[]
		{
			string.Empty,
			string.Empty
		};

		/// <summary>
		/// Parent of the upper-row widgets. PreviewInit finds its children by exact names such as
		/// Pre_Img01 and ForTwo.
		/// </summary>
		public GameObject PreView_Up;

		/// <summary>
		/// Parent of the lower-row widgets. Its children reuse the upper-row names Pre_Img01 to
		/// Pre_Img04, Pre_txt, Pre_ImgJok and Pre_ImgJok02, and add Pre_ImgS02 and Pre_txtS02.
		/// </summary>
		public GameObject PreView_Down;

		/// <summary>
		/// Upper-row header sprite. CalculatePreview01 sets bgb_03 and shows it. CalculatePreview03
		/// sets bgb_01 without changing whether it is visible.
		/// </summary>
		private UISprite Pre_UP_Img01;

		/// <summary>
		/// Left-group sprite used only in the two-sprite layouts, placed at x -195 next to Img03 at
		/// x -159.
		/// </summary>
		private UISprite Pre_UP_Img02;

		/// <summary>
		/// Left-group sprite. It moves to x -195 when it is the only left sprite, and it takes
		/// bgc_01 to bgc_04 from the first character of [1].
		/// </summary>
		private UISprite Pre_UP_Img03;

		/// <summary>
		/// Given a fixed 160 by 50 size in PreviewInit. It is shown alone, with no sprite change,
		/// when [1] is "A".
		/// </summary>
		private UISprite Pre_UP_Img04;

		/// <summary>
		/// First sprite of the right group. Img06 to Img08 beside it are used only by
		/// CalculatePreview03's Area 2 four-sprite layout.
		/// </summary>
		private UISprite Pre_UP_Img05;

		private UISprite Pre_UP_Img06;

		private UISprite Pre_UP_Img07;

		private UISprite Pre_UP_Img08;

		/// <summary>
		/// Right-group label, placed just after Img05 or, in CalculatePreview03's Area 2 layout,
		/// after Img08.
		/// </summary>
		private UILabel Pre_UP_txt;

		/// <summary>
		/// Left-group label, placed after Img03 or after the Img02/Img03 pair.
		/// </summary>
		private UILabel Pre_UP_txt_01;

		/// <summary>
		/// Sprite that follows the "A, 2, 3, " label at x 113, or sits at x 80 in
		/// CalculatePreview03's Area 2 "0" case.
		/// </summary>
		private UISprite Pre_UP_ImgJok;

		private UISprite Pre_UP_ImgJok02;

		/// <summary>
		/// Shown, but never moved or re-sprited here, in CalculatePreview03's Area 2 "0" case. Only
		/// PreviewReset hides it again.
		/// </summary>
		private UISprite Pre_UP_ImgJok03;

		/// <summary>
		/// Shown at x -185 in CalculatePreview03's Area 1 "0123" case. Only PreviewReset hides it
		/// again.
		/// </summary>
		private UISprite Pre_UP_ImgJok04;

		/// <summary>
		/// Lower-row header sprite, set to bgb_04 and shown on each betCount 2 call.
		/// </summary>
		private UISprite Pre_Down_Img01;

		private UISprite Pre_Down_Img02;

		private UISprite Pre_Down_Img03;

		/// <summary>
		/// Lower-row counterpart of Pre_UP_Img04, also sized 160 by 50 in PreviewInit.
		/// </summary>
		private UISprite Pre_Down_Img04;

		private UILabel Pre_Down_txt;

		/// <summary>
		/// Lower-row sprite after the "A, 2, 3, " label of the second table.
		/// </summary>
		private UISprite Pre_Down_ImgJok;

		/// <summary>
		/// Shown after the "A, " label when [0] is "10". No sprite name is set for it here, so it
		/// shows whatever sprite it already has.
		/// </summary>
		private UISprite Pre_Down_ImgJok02;

		/// <summary>
		/// Assigned in the scene rather than looked up. PreviewReset sets bga_05c on it, and
		/// CalculatePreview03's Area 1 "0123" case switches it to bga_05b.
		/// </summary>
		public UISprite ForTwoImg;

		/// <summary>
		/// The ForTwo child of PreView_Up, toggled as a whole GameObject.
		/// </summary>
		private GameObject TwoImgGroup;

		/// <summary>
		/// Set when num1 / 10 is 0 in CalculatePreview01, by either table. It makes
		/// CalculatePreview02 run both tables whatever Area is. Only PreviewReset clears it, so it
		/// carries across calls until a reset.
		/// </summary>
		private bool isFirstJok;

		/// <summary>
		/// Right-group sprite of the lower row, used by the second table in CalculatePreview02.
		/// </summary>
		private UISprite Pre_Down_Img_S02;

		/// <summary>
		/// Label beside Pre_Down_Img_S02.
		/// </summary>
		private UILabel Pre_Down_txt_S02;

		/// <summary>
		/// Scratch position. Vector3 is a struct, so each assignment to localPosition copies its
		/// current x, y and z, and later edits don't move widgets already placed. Only the changed
		/// components are rewritten, so y carries over between writes, and z is never assigned, so
		/// it stays 0.
		/// </summary>
		private Vector3 SetPos = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Caches every child widget by name. It must run once before PreviewReset or any
		/// CalculatePreview method, which all dereference these fields. Img04 in both rows gets its
		/// size here because later code only toggles it.
		/// </summary>
		public void PreviewInit()
		{
			// Each lookup chains FindChild and GetComponent with no null check, so a missing or
			// renamed child makes this method throw.
			this.Pre_UP_Img01 = this.PreView_Up.transform.FindChild("Pre_Img01").GetComponent<UISprite>();
			this.Pre_UP_Img02 = this.PreView_Up.transform.FindChild("Pre_Img02").GetComponent<UISprite>();
			this.Pre_UP_Img03 = this.PreView_Up.transform.FindChild("Pre_Img03").GetComponent<UISprite>();
			this.Pre_UP_Img04 = this.PreView_Up.transform.FindChild("Pre_Img04").GetComponent<UISprite>();
			this.Pre_UP_Img05 = this.PreView_Up.transform.FindChild("Pre_Img05").GetComponent<UISprite>();
			this.Pre_UP_Img06 = this.PreView_Up.transform.FindChild("Pre_Img06").GetComponent<UISprite>();
			this.Pre_UP_Img07 = this.PreView_Up.transform.FindChild("Pre_Img07").GetComponent<UISprite>();
			this.Pre_UP_Img08 = this.PreView_Up.transform.FindChild("Pre_Img08").GetComponent<UISprite>();
			this.Pre_UP_txt = this.PreView_Up.transform.FindChild("Pre_txt").GetComponent<UILabel>();
			this.Pre_UP_txt_01 = this.PreView_Up.transform.FindChild("Pre_txt_01").GetComponent<UILabel>();
			this.Pre_UP_ImgJok = this.PreView_Up.transform.FindChild("Pre_ImgJok").GetComponent<UISprite>();
			this.Pre_UP_ImgJok02 = this.PreView_Up.transform.FindChild("Pre_ImgJok02").GetComponent<UISprite>();
			this.Pre_UP_ImgJok03 = this.PreView_Up.transform.FindChild("Pre_ImgJok03").GetComponent<UISprite>();
			this.Pre_UP_ImgJok04 = this.PreView_Up.transform.FindChild("Pre_ImgJok04").GetComponent<UISprite>();
			// Lower-row children share names with upper-row ones, but they are looked up under
			// PreView_Down, so the two sets stay separate.
			this.Pre_Down_Img01 = this.PreView_Down.transform.FindChild("Pre_Img01").GetComponent<UISprite>();
			this.Pre_Down_Img02 = this.PreView_Down.transform.FindChild("Pre_Img02").GetComponent<UISprite>();
			this.Pre_Down_Img03 = this.PreView_Down.transform.FindChild("Pre_Img03").GetComponent<UISprite>();
			this.Pre_Down_Img04 = this.PreView_Down.transform.FindChild("Pre_Img04").GetComponent<UISprite>();
			this.Pre_Down_txt = this.PreView_Down.transform.FindChild("Pre_txt").GetComponent<UILabel>();
			this.Pre_Down_ImgJok = this.PreView_Down.transform.FindChild("Pre_ImgJok").GetComponent<UISprite>();
			this.Pre_Down_ImgJok02 = this.PreView_Down.transform.FindChild("Pre_ImgJok02").GetComponent<UISprite>();
			this.Pre_Down_Img_S02 = this.PreView_Down.transform.FindChild("Pre_ImgS02").GetComponent<UISprite>();
			this.Pre_Down_txt_S02 = this.PreView_Down.transform.FindChild("Pre_txtS02").GetComponent<UILabel>();
			// Kept as a GameObject rather than a widget so that the whole ForTwo subtree can be
			// shown or hidden at once.
			this.TwoImgGroup = this.PreView_Up.transform.FindChild("ForTwo").gameObject;
			// The later code shows Img04 without resizing it, so the size set here is the one it
			// is displayed at.
			this.Pre_UP_Img04.width = 160;
			this.Pre_UP_Img04.height = 50;
			this.Pre_Down_Img04.width = 160;
			this.Pre_Down_Img04.height = 50;
		}

		/// <summary>
		/// Hides every cached widget in both rows, including Img06 to Img08, ImgJok03 and ImgJok04,
		/// which CalculatePreview03 does not hide itself. Positions, sprite names and label texts
		/// are left as they are, and the three state arrays are not cleared.
		/// </summary>
		public void PreviewReset()
		{
			this.Pre_UP_Img01.gameObject.SetActive(false);
			this.Pre_UP_Img02.gameObject.SetActive(false);
			this.Pre_UP_Img03.gameObject.SetActive(false);
			this.Pre_UP_Img04.gameObject.SetActive(false);
			this.Pre_UP_Img05.gameObject.SetActive(false);
			this.Pre_UP_Img06.gameObject.SetActive(false);
			this.Pre_UP_Img07.gameObject.SetActive(false);
			this.Pre_UP_Img08.gameObject.SetActive(false);
			this.Pre_UP_txt.gameObject.SetActive(false);
			this.Pre_UP_txt_01.gameObject.SetActive(false);
			this.Pre_UP_ImgJok.gameObject.SetActive(false);
			this.Pre_UP_ImgJok02.gameObject.SetActive(false);
			this.Pre_UP_ImgJok03.gameObject.SetActive(false);
			this.Pre_UP_ImgJok04.gameObject.SetActive(false);
			this.Pre_Down_Img01.gameObject.SetActive(false);
			this.Pre_Down_Img02.gameObject.SetActive(false);
			this.Pre_Down_Img03.gameObject.SetActive(false);
			this.Pre_Down_Img04.gameObject.SetActive(false);
			this.Pre_Down_txt.gameObject.SetActive(false);
			this.Pre_Down_ImgJok.gameObject.SetActive(false);
			this.Pre_Down_ImgJok02.gameObject.SetActive(false);
			// ForTwoImg is only re-sprited here; its visibility comes from TwoImgGroup, which is
			// hidden below.
			this.ForTwoImg.spriteName = "bga_05c";
			this.Pre_Down_Img_S02.gameObject.SetActive(false);
			this.Pre_Down_txt_S02.gameObject.SetActive(false);
			// Clearing this stops a previous round's quotient-0 code from making
			// CalculatePreview02 run both tables.
			this.isFirstJok = false;
			this.TwoImgGroup.SetActive(false);
		}

		/// <summary>
		/// Upper-row preview for betCount 1. num1 goes through two tables: the first fills the left
		/// group (Img02, Img03 and txt_01), and the second fills the right group (Img05, txt and
		/// ImgJok). The second table is reached only if the first produced a non-empty entry.
		/// Nothing is hidden first, so widgets shown by an earlier call stay visible unless
		/// PreviewReset ran.
		/// </summary>
		public void CalculatePreview01(int betCount, string Area_S, string num1_S)
		{
			this.BetCount = betCount;
			// Any other betCount returns after storing it, without touching widgets.
			if (this.BetCount == 1)
			{
				// Both parses run before any widget changes, so a FormatException from int.Parse
				// on non-numeric text leaves the row as it was.
				this.Area = int.Parse(Area_S);
				this.num1 = int.Parse(num1_S);
				// The header is shown for every betCount 1 call, before num1 is checked.
				this.Pre_UP_Img01.spriteName = "bgb_03";
				this.Pre_UP_Img01.gameObject.SetActive(true);
				// First table: the quotient selects the pair key for [0], and remainder 0-1 or 2-3
				// selects the sprite digit for [1]. For num1 = 23, 23 / 10 = 2 and 23 % 10 = 3, so
				// the quotient-2, remainder 2-3 branch gives "45" and "0". Quotient 0 matches any
				// remainder; for example, num1 = 5 gives "1" and "01" and sets isFirstJok.
				if (this.num1 / 10 == 0)
				{
					this.num5_cardState[0] = "1";
					this.num5_cardState[1] = "01";
					this.isFirstJok = true;
				}
				else if (this.num1 / 10 == 1 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "23";
					this.num5_cardState[1] = "1";
				}
				else if (this.num1 / 10 == 2 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "45";
					this.num5_cardState[1] = "1";
				}
				else if (this.num1 / 10 == 3 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "67";
					this.num5_cardState[1] = "1";
				}
				else if (this.num1 / 10 == 4 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "89";
					this.num5_cardState[1] = "1";
				}
				else if (this.num1 / 10 == 5 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "IJ";
					this.num5_cardState[1] = "1";
				}
				else if (this.num1 / 10 == 6 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "QK";
					this.num5_cardState[1] = "1";
				}
				else if (this.num1 / 10 == 7 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					// Quotient 7 gives [1] = "A" for either remainder pair, which selects the
					// Img04-only layout below.
					this.num5_cardState[0] = string.Empty;
					this.num5_cardState[1] = "A";
				}
				else if (this.num1 / 10 == 8 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					// Quotient 8 with remainder 0-1 gives [0] = "10", the only key that adds
					// ImgJok02 in the "2" sprite branch.
					this.num5_cardState[0] = "10";
					this.num5_cardState[1] = "2";
				}
				else if (this.num1 / 10 == 9 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "23";
					this.num5_cardState[1] = "2";
				}
				else if (this.num1 / 10 == 10 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "45";
					this.num5_cardState[1] = "2";
				}
				else if (this.num1 / 10 == 11 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "67";
					this.num5_cardState[1] = "2";
				}
				else if (this.num1 / 10 == 12 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "89";
					this.num5_cardState[1] = "2";
				}
				else if (this.num1 / 10 == 13 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
				{
					this.num5_cardState[0] = "IJ";
					this.num5_cardState[1] = "2";
				}
				else if (this.num1 / 10 == 1 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "23";
					this.num5_cardState[1] = "0";
				}
				else if (this.num1 / 10 == 2 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "45";
					this.num5_cardState[1] = "0";
				}
				else if (this.num1 / 10 == 3 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "67";
					this.num5_cardState[1] = "0";
				}
				else if (this.num1 / 10 == 4 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "89";
					this.num5_cardState[1] = "0";
				}
				else if (this.num1 / 10 == 5 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "IJ";
					this.num5_cardState[1] = "0";
				}
				else if (this.num1 / 10 == 6 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "QK";
					this.num5_cardState[1] = "0";
				}
				else if (this.num1 / 10 == 7 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = string.Empty;
					this.num5_cardState[1] = "A";
				}
				else if (this.num1 / 10 == 8 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					// Quotient 8 with remainder 2-3 gives [0] = "1", which the "3" sprite branch
					// labels "A ".
					this.num5_cardState[0] = "1";
					this.num5_cardState[1] = "3";
				}
				else if (this.num1 / 10 == 9 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "23";
					this.num5_cardState[1] = "3";
				}
				else if (this.num1 / 10 == 10 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "45";
					this.num5_cardState[1] = "3";
				}
				else if (this.num1 / 10 == 11 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "67";
					this.num5_cardState[1] = "3";
				}
				else if (this.num1 / 10 == 12 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "89";
					this.num5_cardState[1] = "3";
				}
				else if (this.num1 / 10 == 13 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
				{
					this.num5_cardState[0] = "IJ";
					this.num5_cardState[1] = "3";
				}
				// [1] is empty only when no branch has matched since the object was created, for
				// example num1 = 24 (remainder 4) or num1 = 140 (quotient 14). Later unmatched
				// calls redraw the previous entries instead. SetReport replaces all further
				// drawing here, including the second table.
				if (this.num5_cardState[1] == string.Empty || this.num5_cardState[1].Length == 0)
				{
					this.GameCenter.SetReport();
				}
				else
				{
					// A length above 1 comes only from quotient 0 ("01"). Img02 and Img03 are
					// placed 36 units apart with sprites bgc_01 and bgc_02, and the label after
					// them reads "A".
					if (this.num5_cardState[1].Length > 1)
					{
						this.SetPos.x = -195f;
						this.SetPos.y = -27f;
						this.Pre_UP_Img02.transform.localPosition = this.SetPos;
						this.SetPos.x = -159f;
						this.Pre_UP_Img03.transform.localPosition = this.SetPos;
						this.SetPos.x = -140f;
						this.SetPos.y = -30f;
						this.Pre_UP_txt_01.transform.localPosition = this.SetPos;
						this.Pre_UP_Img02.spriteName = "bgc_01";
						this.Pre_UP_Img02.gameObject.SetActive(true);
						this.Pre_UP_Img03.spriteName = "bgc_02";
						this.Pre_UP_Img03.gameObject.SetActive(true);
						this.Pre_UP_txt_01.text = "A";
						this.Pre_UP_txt_01.gameObject.SetActive(true);
					}
					else
					{
						// With a single-character [1], Img03 moves into the leftmost slot at x
						// -195 and the label follows at x -175, 3 units lower. Img02 isn't changed
						// here.
						this.SetPos.x = -195f;
						this.SetPos.y = -27f;
						this.Pre_UP_Img03.transform.localPosition = this.SetPos;
						this.SetPos.x = -175f;
						this.SetPos.y = -30f;
						this.Pre_UP_txt_01.transform.localPosition = this.SetPos;
						// The first character picks Img03's sprite: "0" gives bgc_01, "1" gives
						// bgc_02, "2" gives bgc_03 and "3" gives bgc_04. [0] then picks the label
						// text.
						if (this.num5_cardState[1].Substring(0, 1) == "0")
						{
							this.Pre_UP_Img03.spriteName = "bgc_01";
							this.Pre_UP_Img03.gameObject.SetActive(true);
							if (this.num5_cardState[0] == "23")
							{
								this.Pre_UP_txt_01.text = "2, 3 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "45")
							{
								this.Pre_UP_txt_01.text = "4, 5 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "67")
							{
								this.Pre_UP_txt_01.text = "6, 7 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "89")
							{
								this.Pre_UP_txt_01.text = "8, 9 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "IJ")
							{
								this.Pre_UP_txt_01.text = "10, J ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "QK")
							{
								this.Pre_UP_txt_01.text = "Q, K ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
						}
						else if (this.num5_cardState[1].Substring(0, 1) == "1")
						{
							this.Pre_UP_Img03.spriteName = "bgc_02";
							this.Pre_UP_Img03.gameObject.SetActive(true);
							if (this.num5_cardState[0] == "23")
							{
								this.Pre_UP_txt_01.text = "2, 3 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "45")
							{
								this.Pre_UP_txt_01.text = "4, 5 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "67")
							{
								this.Pre_UP_txt_01.text = "6, 7 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "89")
							{
								this.Pre_UP_txt_01.text = "8, 9 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "IJ")
							{
								this.Pre_UP_txt_01.text = "10, J ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "QK")
							{
								this.Pre_UP_txt_01.text = "Q, K ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
						}
						else if (this.num5_cardState[1].Substring(0, 1) == "2")
						{
							this.Pre_UP_Img03.spriteName = "bgc_03";
							this.Pre_UP_Img03.gameObject.SetActive(true);
							// Only num1 80 or 81 reaches this branch. The label reads "A, " and
							// ImgJok02 gets bgd_02 at x -115, just after the label.
							if (this.num5_cardState[0] == "10")
							{
								this.SetPos.x = -115f;
								this.SetPos.y = -28f;
								this.Pre_UP_ImgJok02.transform.localPosition = this.SetPos;
								this.Pre_UP_txt_01.text = "A, ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
								this.Pre_UP_ImgJok02.spriteName = "bgd_02";
								this.Pre_UP_ImgJok02.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "23")
							{
								this.Pre_UP_txt_01.text = "2, 3 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "45")
							{
								this.Pre_UP_txt_01.text = "4, 5 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "67")
							{
								this.Pre_UP_txt_01.text = "6, 7 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "89")
							{
								this.Pre_UP_txt_01.text = "8, 9 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "IJ")
							{
								this.Pre_UP_txt_01.text = "10, J ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
						}
						else if (this.num5_cardState[1].Substring(0, 1) == "3")
						{
							this.Pre_UP_Img03.spriteName = "bgc_04";
							this.Pre_UP_Img03.gameObject.SetActive(true);
							// Only num1 82 or 83 reaches this branch, labelled "A ".
							if (this.num5_cardState[0] == "1")
							{
								this.Pre_UP_txt_01.text = "A ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "23")
							{
								this.Pre_UP_txt_01.text = "2, 3 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "45")
							{
								this.Pre_UP_txt_01.text = "4, 5 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "67")
							{
								this.Pre_UP_txt_01.text = "6, 7 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "89")
							{
								this.Pre_UP_txt_01.text = "8, 9 ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "IJ")
							{
								this.Pre_UP_txt_01.text = "10, J ";
								this.Pre_UP_txt_01.gameObject.SetActive(true);
							}
						}
						else if (this.num5_cardState[1].Substring(0, 1) == "A")
						{
							// Quotient 7 case: only Img04 is shown, at its PreviewInit size. No
							// label is shown and Img03 gets no sprite.
							this.Pre_UP_Img04.gameObject.SetActive(true);
						}
					}
					// Second table, which overwrites num5_cardState with a group label key and a
					// sprite digit. For num1 = 42, quotient 4 with remainder 2 gives "123" and
					// "2", so Img05 below gets bgc_03 and the label "A, 2, 3 ". Quotient 0 again
					// matches any remainder and sets isFirstJok.
					if (this.num1 / 10 == 0)
					{
						this.num5_cardState[0] = "123";
						this.num5_cardState[1] = "1";
						this.isFirstJok = true;
					}
					else if (this.num1 / 10 == 1 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "1";
					}
					else if (this.num1 / 10 == 2 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "89IJ";
						this.num5_cardState[1] = "1";
					}
					else if (this.num1 / 10 == 3 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "QK";
						this.num5_cardState[1] = "1";
					}
					else if (this.num1 / 10 == 4 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						// Quotient 4 with remainder 0-1 and quotient 8 with remainder 2-3 produce
						// "1230", the only key that adds ImgJok after the label.
						this.num5_cardState[0] = "1230";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 5 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 6 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "89IJ";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 7 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "QK";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 8 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "123";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 9 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 10 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "89IJ";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 11 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "QK";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 12 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "123";
						this.num5_cardState[1] = "3";
					}
					else if (this.num1 / 10 == 13 && (this.num1 % 10 == 0 || this.num1 % 10 == 1))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "3";
					}
					else if (this.num1 / 10 == 1 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "1";
					}
					else if (this.num1 / 10 == 2 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "89IJ";
						this.num5_cardState[1] = "1";
					}
					else if (this.num1 / 10 == 3 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "QK";
						this.num5_cardState[1] = "1";
					}
					else if (this.num1 / 10 == 4 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "123";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 5 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 6 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "89IJ";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 7 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "QK";
						this.num5_cardState[1] = "2";
					}
					else if (this.num1 / 10 == 8 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "1230";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 9 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 10 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "89IJ";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 11 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "QK";
						this.num5_cardState[1] = "0";
					}
					else if (this.num1 / 10 == 12 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "123";
						this.num5_cardState[1] = "3";
					}
					else if (this.num1 / 10 == 13 && (this.num1 % 10 == 2 || this.num1 % 10 == 3))
					{
						this.num5_cardState[0] = "4567";
						this.num5_cardState[1] = "3";
					}
					if (this.num5_cardState[1] == string.Empty || this.num5_cardState[1].Length == 0)
					{
						this.GameCenter.SetReport();
					}
					else
					{
						// Right-group layout: Img05 at x -27 and the label at x -9, 3 units lower
						// than the sprite, the same offset the left group uses.
						this.SetPos.x = -27f;
						this.SetPos.y = -27f;
						this.Pre_UP_Img05.transform.localPosition = this.SetPos;
						this.SetPos.x = -9f;
						this.SetPos.y = -30f;
						this.Pre_UP_txt.transform.localPosition = this.SetPos;
						// The sprite digit maps to bgc_01 through bgc_04 as on the left. Each
						// label branch also shows Img05, so an unlisted key leaves both hidden.
						if (this.num5_cardState[1].Substring(0, 1) == "0")
						{
							this.Pre_UP_Img05.spriteName = "bgc_01";
							if (this.num5_cardState[0] == "123")
							{
								this.Pre_UP_txt.text = "A, 2, 3 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "1230")
							{
								// ImgJok goes to x 113, past the end of the "A, 2, 3, " label. It
								// takes bgd_01 in this "0" branch and bgd_02 in the "2" branch
								// below.
								this.SetPos.x = 113f;
								this.SetPos.y = -28f;
								this.Pre_UP_ImgJok.transform.localPosition = this.SetPos;
								this.Pre_UP_txt.text = "A, 2, 3, ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_ImgJok.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
								this.Pre_UP_ImgJok.spriteName = "bgd_01";
							}
							else if (this.num5_cardState[0] == "4567")
							{
								this.Pre_UP_txt.text = "4, 5, 6, 7 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "89IJ")
							{
								this.Pre_UP_txt.text = "8, 9, 10, J ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "QK")
							{
								this.Pre_UP_txt.text = "Q, K ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
						}
						else if (this.num5_cardState[1].Substring(0, 1) == "1")
						{
							this.Pre_UP_Img05.spriteName = "bgc_02";
							if (this.num5_cardState[0] == "123")
							{
								this.Pre_UP_txt.text = "A, 2, 3 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "4567")
							{
								this.Pre_UP_txt.text = "4, 5, 6, 7 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "89IJ")
							{
								this.Pre_UP_txt.text = "8, 9, 10, J ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "QK")
							{
								this.Pre_UP_txt.text = "Q, K ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
						}
						else if (this.num5_cardState[1].Substring(0, 1) == "2")
						{
							// Only this branch and the "0" branch list "1230", matching the two
							// table rows that pair it with "0" or "2".
							this.Pre_UP_Img05.spriteName = "bgc_03";
							if (this.num5_cardState[0] == "123")
							{
								this.Pre_UP_txt.text = "A, 2, 3 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "1230")
							{
								this.SetPos.x = 113f;
								this.SetPos.y = -28f;
								this.Pre_UP_ImgJok.transform.localPosition = this.SetPos;
								this.Pre_UP_txt.text = "A, 2, 3, ";
								this.Pre_UP_ImgJok.spriteName = "bgd_02";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_ImgJok.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "4567")
							{
								this.Pre_UP_txt.text = "4, 5, 6, 7 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "89IJ")
							{
								this.Pre_UP_txt.text = "8, 9, 10, J ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "QK")
							{
								this.Pre_UP_txt.text = "Q, K ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
						}
						else if (this.num5_cardState[1].Substring(0, 1) == "3")
						{
							this.Pre_UP_Img05.spriteName = "bgc_04";
							// The table above pairs "3" only with "123" (quotient 12) and "4567"
							// (quotient 13), so these are the only keys listed here.
							if (this.num5_cardState[0] == "123")
							{
								this.Pre_UP_txt.text = "A, 2, 3 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
							else if (this.num5_cardState[0] == "4567")
							{
								this.Pre_UP_txt.text = "4, 5, 6, 7 ";
								this.Pre_UP_txt.gameObject.SetActive(true);
								this.Pre_UP_Img05.gameObject.SetActive(true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Lower-row counterpart of CalculatePreview01 for betCount 2. It uses the same two num
		/// tables but draws into PreView_Down at y -69 for sprites and y -72 for labels. Area 1
		/// runs only the first table, into Img02, Img03 and txt. Area 2 runs only the second, into
		/// Img_S02, txt_S02 and ImgJok. isFirstJok makes both run in turn. Like CalculatePreview01,
		/// it hides nothing first.
		/// </summary>
		public void CalculatePreview02(int betCount, string Area_S, string num2_S)
		{
			this.BetCount = betCount;
			if (this.BetCount == 2)
			{
				this.Area = int.Parse(Area_S);
				this.num2 = int.Parse(num2_S);
				// The header is shown for every betCount 2 call, even when neither block below
				// runs.
				this.Pre_Down_Img01.spriteName = "bgb_04";
				this.Pre_Down_Img01.gameObject.SetActive(true);
				// With Area 1 or an isFirstJok left by CalculatePreview01, this block maps num2
				// through the first table.
				if (this.Area == 1 || this.isFirstJok)
				{
					// Example: num2 = 113 gives quotient 11 and remainder 3, so "67" and "3",
					// drawn below as Img03 with bgc_04 and the label "6, 7 ".
					if (this.num2 / 10 == 0)
					{
						this.num7_cardState[0] = "1";
						this.num7_cardState[1] = "01";
					}
					else if (this.num2 / 10 == 1 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "23";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 2 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "45";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 3 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "67";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 4 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "89";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 5 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "IJ";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 6 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 7 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = string.Empty;
						this.num7_cardState[1] = "A";
					}
					else if (this.num2 / 10 == 8 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "10";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 9 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "23";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 10 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "45";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 11 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "67";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 12 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "89";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 13 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "IJ";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 1 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "23";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 2 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "45";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 3 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "67";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 4 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "89";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 5 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "IJ";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 6 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 7 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = string.Empty;
						this.num7_cardState[1] = "A";
					}
					else if (this.num2 / 10 == 8 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "1";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 9 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "23";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 10 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "45";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 11 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "67";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 12 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "89";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 13 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "IJ";
						this.num7_cardState[1] = "3";
					}
					// Unlike the upper row, an empty result returns at once, so the Area 2 block
					// below is skipped even when isFirstJok is set.
					if (this.num7_cardState[1] == string.Empty || this.num7_cardState[1].Length == 0)
					{
						this.GameCenter.SetReport();
						return;
					}
					// Quotient 0 only: Img02 at x -195 and Img03 at x -159, with the label "A" at
					// x -140.
					if (this.num7_cardState[1].Length > 1)
					{
						this.SetPos.x = -195f;
						this.SetPos.y = -69f;
						this.Pre_Down_Img02.transform.localPosition = this.SetPos;
						this.SetPos.x = -159f;
						this.SetPos.y = -69f;
						this.Pre_Down_Img03.transform.localPosition = this.SetPos;
						this.SetPos.x = -140f;
						this.SetPos.y = -72f;
						this.Pre_Down_txt.transform.localPosition = this.SetPos;
						this.Pre_Down_Img02.spriteName = "bgc_01";
						this.Pre_Down_Img02.gameObject.SetActive(true);
						this.Pre_Down_Img03.spriteName = "bgc_02";
						this.Pre_Down_Img03.gameObject.SetActive(true);
						this.Pre_Down_txt.text = "A";
						this.Pre_Down_txt.gameObject.SetActive(true);
					}
					else
					{
						// Single-character layout: Img03 takes the leftmost slot and the label
						// sits 20 units to its right.
						this.SetPos.x = -195f;
						this.SetPos.y = -69f;
						this.Pre_Down_Img03.transform.localPosition = this.SetPos;
						this.SetPos.x = -175f;
						this.SetPos.y = -72f;
						this.Pre_Down_txt.transform.localPosition = this.SetPos;
						if (this.num7_cardState[1].Substring(0, 1) == "0")
						{
							this.Pre_Down_Img03.spriteName = "bgc_01";
							this.Pre_Down_Img03.gameObject.SetActive(true);
							if (this.num7_cardState[0] == "23")
							{
								this.Pre_Down_txt.text = "2, 3 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "45")
							{
								this.Pre_Down_txt.text = "4, 5 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "67")
							{
								this.Pre_Down_txt.text = "6, 7 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "89")
							{
								this.Pre_Down_txt.text = "8, 9 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "IJ")
							{
								this.Pre_Down_txt.text = "10, J ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "QK")
							{
								this.Pre_Down_txt.text = "Q, K ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
						}
						else if (this.num7_cardState[1].Substring(0, 1) == "1")
						{
							this.Pre_Down_Img03.spriteName = "bgc_02";
							this.Pre_Down_Img03.gameObject.SetActive(true);
							if (this.num7_cardState[0] == "23")
							{
								this.Pre_Down_txt.text = "2, 3 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "45")
							{
								this.Pre_Down_txt.text = "4, 5 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "67")
							{
								this.Pre_Down_txt.text = "6, 7 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "89")
							{
								this.Pre_Down_txt.text = "8, 9 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "IJ")
							{
								this.Pre_Down_txt.text = "10, J ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "QK")
							{
								this.Pre_Down_txt.text = "Q, K ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
						}
						else if (this.num7_cardState[1].Substring(0, 1) == "2")
						{
							this.Pre_Down_Img03.spriteName = "bgc_03";
							this.Pre_Down_Img03.gameObject.SetActive(true);
							// num2 80 or 81: ImgJok02 goes to x -115 after the "A, " label.
							if (this.num7_cardState[0] == "10")
							{
								this.SetPos.x = -115f;
								this.SetPos.y = -72f;
								this.Pre_Down_ImgJok02.transform.localPosition = this.SetPos;
								this.Pre_Down_txt.text = "A, ";
								this.Pre_Down_txt.gameObject.SetActive(true);
								this.Pre_Down_ImgJok02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "23")
							{
								this.Pre_Down_txt.text = "2, 3 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "45")
							{
								this.Pre_Down_txt.text = "4, 5 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "67")
							{
								this.Pre_Down_txt.text = "6, 7 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "89")
							{
								this.Pre_Down_txt.text = "8, 9 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "IJ")
							{
								this.Pre_Down_txt.text = "10, J ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
						}
						else if (this.num7_cardState[1].Substring(0, 1) == "3")
						{
							this.Pre_Down_Img03.spriteName = "bgc_04";
							this.Pre_Down_Img03.gameObject.SetActive(true);
							if (this.num7_cardState[0] == "1")
							{
								this.Pre_Down_txt.text = "A ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "23")
							{
								this.Pre_Down_txt.text = "2, 3 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "45")
							{
								this.Pre_Down_txt.text = "4, 5 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "67")
							{
								this.Pre_Down_txt.text = "6, 7 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "89")
							{
								this.Pre_Down_txt.text = "8, 9 ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "IJ")
							{
								this.Pre_Down_txt.text = "10, J ";
								this.Pre_Down_txt.gameObject.SetActive(true);
							}
						}
						else if (this.num7_cardState[1].Substring(0, 1) == "A")
						{
							// Quotient 7 case: only the lower Img04 is shown.
							this.Pre_Down_Img04.gameObject.SetActive(true);
						}
					}
				}
				// Second-table block. Apart from the early return above, it runs regardless of
				// what the first block did. Example: Area 2 with num2 = 52 gives quotient 5 and
				// remainder 2, so "4567" and "2". Img_S02 then gets bgc_03 and txt_S02 reads "4,
				// 5, 6, 7 ".
				if (this.Area == 2 || this.isFirstJok)
				{
					if (this.num2 / 10 == 0)
					{
						this.num7_cardState[0] = "123";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 1 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 2 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "89IJ";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 3 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 4 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "1230";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 5 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 6 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "89IJ";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 7 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 8 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "123";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 9 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 10 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "89IJ";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 11 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 12 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "123";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 13 && (this.num2 % 10 == 0 || this.num2 % 10 == 1))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 1 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 2 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "89IJ";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 3 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "1";
					}
					else if (this.num2 / 10 == 4 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "123";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 5 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 6 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "89IJ";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 7 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "2";
					}
					else if (this.num2 / 10 == 8 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "1230";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 9 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 10 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "89IJ";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 11 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "QK";
						this.num7_cardState[1] = "0";
					}
					else if (this.num2 / 10 == 12 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "123";
						this.num7_cardState[1] = "3";
					}
					else if (this.num2 / 10 == 13 && (this.num2 % 10 == 2 || this.num2 % 10 == 3))
					{
						this.num7_cardState[0] = "4567";
						this.num7_cardState[1] = "3";
					}
					// Reached with an empty [1] only when the first block did not run and nothing
					// has been stored since the object was created.
					if (this.num7_cardState[1] == string.Empty || this.num7_cardState[1].Length == 0)
					{
						this.GameCenter.SetReport();
					}
					else
					{
						// Right-group layout of the lower row: Img_S02 at x -27 and its label at x
						// -9.
						this.SetPos.x = -27f;
						this.SetPos.y = -69f;
						this.Pre_Down_Img_S02.transform.localPosition = this.SetPos;
						this.SetPos.x = -9f;
						this.SetPos.y = -72f;
						this.Pre_Down_txt_S02.transform.localPosition = this.SetPos;
						if (this.num7_cardState[1].Substring(0, 1) == "0")
						{
							this.Pre_Down_Img_S02.spriteName = "bgc_01";
							if (this.num7_cardState[0] == "123")
							{
								this.Pre_Down_txt_S02.text = "A, 2, 3 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "1230")
							{
								// Only x changes here, so ImgJok lands at (113, -72), keeping the
								// y left by the txt_S02 placement above. No sprite name is set for
								// it in this branch.
								this.SetPos.x = 113f;
								this.Pre_Down_ImgJok.transform.localPosition = this.SetPos;
								this.Pre_Down_txt_S02.text = "A, 2, 3, ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_ImgJok.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "4567")
							{
								this.Pre_Down_txt_S02.text = "4, 5, 6, 7 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "89IJ")
							{
								this.Pre_Down_txt_S02.text = "8, 9, 10, J ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "QK")
							{
								this.Pre_Down_txt_S02.text = "Q, K ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
						}
						else if (this.num7_cardState[1].Substring(0, 1) == "1")
						{
							this.Pre_Down_Img_S02.spriteName = "bgc_02";
							if (this.num7_cardState[0] == "123")
							{
								this.Pre_Down_txt_S02.text = "A, 2, 3 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "4567")
							{
								// SetPos still holds (-9, -72) here, so this re-applies the label
								// position it already has.
								this.Pre_Down_txt_S02.transform.localPosition = this.SetPos;
								this.Pre_Down_txt_S02.text = "4, 5, 6, 7 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "89IJ")
							{
								this.Pre_Down_txt_S02.text = "8, 9, 10, J ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "QK")
							{
								this.Pre_Down_txt_S02.text = "Q, K ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
						}
						else if (this.num7_cardState[1].Substring(0, 1) == "2")
						{
							this.Pre_Down_Img_S02.spriteName = "bgc_03";
							if (this.num7_cardState[0] == "123")
							{
								this.Pre_Down_txt_S02.text = "A, 2, 3 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "1230")
							{
								// Same placement as the "0" branch, with y written explicitly.
								// ImgJok's sprite is again left unchanged.
								this.SetPos.x = 113f;
								this.SetPos.y = -72f;
								this.Pre_Down_ImgJok.transform.localPosition = this.SetPos;
								this.Pre_Down_txt_S02.text = "A, 2, 3, ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_ImgJok.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "4567")
							{
								this.Pre_Down_txt_S02.text = "4, 5, 6, 7 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "89IJ")
							{
								this.Pre_Down_txt_S02.text = "8, 9, 10, J ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "QK")
							{
								this.Pre_Down_txt_S02.text = "Q, K ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
						}
						else if (this.num7_cardState[1].Substring(0, 1) == "3")
						{
							// The table pairs "3" only with "123" and "4567".
							this.Pre_Down_Img_S02.spriteName = "bgc_04";
							if (this.num7_cardState[0] == "123")
							{
								this.Pre_Down_txt_S02.text = "A, 2, 3 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
							else if (this.num7_cardState[0] == "4567")
							{
								this.Pre_Down_txt_S02.text = "4, 5, 6, 7 ";
								this.Pre_Down_txt_S02.gameObject.SetActive(true);
								this.Pre_Down_Img_S02.gameObject.SetActive(true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the upper row for betCount 3. num6 is mapped into num2_cardState by one of two
		/// tables chosen by Area. [1] then selects a layout as a whole string, and [0] becomes the
		/// label text.
		/// </summary>
		public void CalculatePreview03(int betCount, string Area_S, string num6_S)
		{
			this.BetCount = betCount;
			// These hides run before betCount is checked, so any call clears the upper left and
			// right groups even when it draws nothing new. Img06 to Img08, ImgJok03, ImgJok04 and
			// TwoImgGroup are not hidden here.
			this.Pre_UP_Img02.gameObject.SetActive(false);
			this.Pre_UP_Img03.gameObject.SetActive(false);
			this.Pre_UP_Img04.gameObject.SetActive(false);
			this.Pre_UP_Img05.gameObject.SetActive(false);
			this.Pre_UP_txt.gameObject.SetActive(false);
			this.Pre_UP_txt_01.gameObject.SetActive(false);
			this.Pre_UP_ImgJok.gameObject.SetActive(false);
			this.Pre_UP_ImgJok02.gameObject.SetActive(false);
			if (this.BetCount == 3)
			{
				// Parsed before any drawing, so a FormatException from int.Parse leaves the
				// widgets hidden by the lines above and the header sprite unchanged.
				this.Area = int.Parse(Area_S);
				this.num6 = int.Parse(num6_S);
				// Changes the header sprite only; its visibility stays as earlier calls set it.
				this.Pre_UP_Img01.spriteName = "bgb_01";
				if (this.Area == 1)
				{
					// Area 1 table: the remainder picks the outer branch and paired quotients pick
					// the inner one. Example: num6 = 53 gives remainder 3 and quotient 5, so "7,
					// 10" and "23". Quotient 1 with remainder 0 or 1 gives "0" and "0123", which
					// uses the ImgJok layout below.
					if (this.num6 % 10 == 0)
					{
						if (this.num6 / 10 == 0)
						{
							this.num2_cardState[0] = "7, 8";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 1)
						{
							this.num2_cardState[0] = "0";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 == 2 || this.num6 / 10 == 3)
						{
							this.num2_cardState[0] = "A, 7";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 4 || this.num6 / 10 == 5)
						{
							this.num2_cardState[0] = "2, 7";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 6 || this.num6 / 10 == 7)
						{
							this.num2_cardState[0] = "3, 7";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 8 || this.num6 / 10 == 9)
						{
							this.num2_cardState[0] = "4, 7";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 10 || this.num6 / 10 == 11)
						{
							this.num2_cardState[0] = "5, 7";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 12 || this.num6 / 10 == 13)
						{
							this.num2_cardState[0] = "6, 7";
							this.num2_cardState[1] = "23";
						}
					}
					else if (this.num6 % 10 == 1)
					{
						if (this.num6 / 10 == 0)
						{
							this.num2_cardState[0] = "7, 8";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 1)
						{
							this.num2_cardState[0] = "0";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 == 2 || this.num6 / 10 == 3)
						{
							this.num2_cardState[0] = "A, 7";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 4 || this.num6 / 10 == 5)
						{
							this.num2_cardState[0] = "2, 7";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 6 || this.num6 / 10 == 7)
						{
							this.num2_cardState[0] = "3, 7";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 8 || this.num6 / 10 == 9)
						{
							this.num2_cardState[0] = "4, 7";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 10 || this.num6 / 10 == 11)
						{
							this.num2_cardState[0] = "5, 7";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 12 || this.num6 / 10 == 13)
						{
							this.num2_cardState[0] = "6, 7";
							this.num2_cardState[1] = "01";
						}
					}
					else if (this.num6 % 10 == 2)
					{
						// Remainders 2 and 3 list quotients only up to 11, so num6 122, 123, 132
						// and 133 match nothing and keep the previous entries.
						if (this.num6 / 10 == 0)
						{
							this.num2_cardState[0] = "7, 8";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 1)
						{
							this.num2_cardState[0] = "7, 8";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 2 || this.num6 / 10 == 3)
						{
							this.num2_cardState[0] = "7, 9";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 4 || this.num6 / 10 == 5)
						{
							this.num2_cardState[0] = "7, 10";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 6 || this.num6 / 10 == 7)
						{
							this.num2_cardState[0] = "7, J";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 8 || this.num6 / 10 == 9)
						{
							this.num2_cardState[0] = "7, Q";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 10 || this.num6 / 10 == 11)
						{
							this.num2_cardState[0] = "7, K";
							this.num2_cardState[1] = "01";
						}
					}
					else if (this.num6 % 10 == 3)
					{
						if (this.num6 / 10 == 0)
						{
							this.num2_cardState[0] = "7, 8";
							this.num2_cardState[1] = "01";
						}
						else if (this.num6 / 10 == 1)
						{
							this.num2_cardState[0] = "7, 8";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 2 || this.num6 / 10 == 3)
						{
							this.num2_cardState[0] = "7, 9";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 4 || this.num6 / 10 == 5)
						{
							this.num2_cardState[0] = "7, 10";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 6 || this.num6 / 10 == 7)
						{
							this.num2_cardState[0] = "7, J";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 8 || this.num6 / 10 == 9)
						{
							this.num2_cardState[0] = "7, Q";
							this.num2_cardState[1] = "23";
						}
						else if (this.num6 / 10 == 10 || this.num6 / 10 == 11)
						{
							this.num2_cardState[0] = "7, K";
							this.num2_cardState[1] = "23";
						}
					}
					// This fires only when nothing has been stored since the object was created.
					// Otherwise an unmatched code redraws entries from an earlier betCount 3 call.
					if (this.num2_cardState[1] == string.Empty || this.num2_cardState[1].Length == 0)
					{
						this.GameCenter.SetReport();
					}
					else
					{
						// "01" draws the bgc_01/bgc_02 pair and "23" the bgc_03/bgc_04 pair. Both
						// put the label at x -140 showing [0], such as "7, 8".
						if (this.num2_cardState[1] == "01")
						{
							this.SetPos.x = -195f;
							this.SetPos.y = -27f;
							this.Pre_UP_Img02.transform.localPosition = this.SetPos;
							this.SetPos.x = -159f;
							this.Pre_UP_Img03.transform.localPosition = this.SetPos;
							this.SetPos.x = -140f;
							this.SetPos.y = -30f;
							this.Pre_UP_txt_01.transform.localPosition = this.SetPos;
							this.Pre_UP_Img02.spriteName = "bgc_01";
							this.Pre_UP_Img02.gameObject.SetActive(true);
							this.Pre_UP_Img03.spriteName = "bgc_02";
							this.Pre_UP_Img03.gameObject.SetActive(true);
							this.Pre_UP_txt_01.text = this.num2_cardState[0];
							this.Pre_UP_txt_01.gameObject.SetActive(true);
						}
						else if (this.num2_cardState[1] == "23")
						{
							this.SetPos.x = -195f;
							this.SetPos.y = -27f;
							this.Pre_UP_Img02.transform.localPosition = this.SetPos;
							this.SetPos.x = -159f;
							this.Pre_UP_Img03.transform.localPosition = this.SetPos;
							this.SetPos.x = -140f;
							this.SetPos.y = -30f;
							this.Pre_UP_txt_01.transform.localPosition = this.SetPos;
							this.Pre_UP_Img02.spriteName = "bgc_03";
							this.Pre_UP_Img02.gameObject.SetActive(true);
							this.Pre_UP_Img03.spriteName = "bgc_04";
							this.Pre_UP_Img03.gameObject.SetActive(true);
							this.Pre_UP_txt_01.text = this.num2_cardState[0];
							this.Pre_UP_txt_01.gameObject.SetActive(true);
						}
						else if (this.num2_cardState[1] == "0123")
						{
							// "0123" places ImgJok04 at x -185 and ImgJok02 (bgd_02) at x -115,
							// both at y -28. It also shows the ForTwo group with ForTwoImg
							// switched to bga_05b, and shows no label.
							this.SetPos.x = -185f;
							this.SetPos.y = -28f;
							this.Pre_UP_ImgJok04.transform.localPosition = this.SetPos;
							this.SetPos.x = -115f;
							this.Pre_UP_ImgJok02.transform.localPosition = this.SetPos;
							this.Pre_UP_ImgJok02.spriteName = "bgd_02";
							this.Pre_UP_ImgJok02.gameObject.SetActive(true);
							this.Pre_UP_ImgJok04.gameObject.SetActive(true);
							this.ForTwoImg.spriteName = "bga_05b";
							this.TwoImgGroup.SetActive(true);
						}
					}
				}
				else if (this.Area == 2)
				{
					// Area 2 table: the quotient is bucketed into 0-3, 4-7, 8-11 and 12-13, the
					// remainder picks among four label sets, and [1] is always "0123". Example:
					// num6 = 51 gives remainder 1 and quotient 5, in the 4-7 bucket, so [0] is
					// "A". Remainder 3 has only two buckets, so quotients 8 to 13 with remainder 3
					// match nothing.
					if (this.num6 % 10 == 0)
					{
						if (this.num6 / 10 < 4)
						{
							this.num2_cardState[0] = "8";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 3 && this.num6 / 10 < 8)
						{
							this.num2_cardState[0] = "9";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 7 && this.num6 / 10 < 12)
						{
							this.num2_cardState[0] = "10";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 11 && this.num6 / 10 < 14)
						{
							this.num2_cardState[0] = "J";
							this.num2_cardState[1] = "0123";
						}
					}
					else if (this.num6 % 10 == 1)
					{
						if (this.num6 / 10 < 4)
						{
							this.num2_cardState[0] = "0";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 3 && this.num6 / 10 < 8)
						{
							this.num2_cardState[0] = "A";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 7 && this.num6 / 10 < 12)
						{
							this.num2_cardState[0] = "2";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 11 && this.num6 / 10 < 14)
						{
							this.num2_cardState[0] = "3";
							this.num2_cardState[1] = "0123";
						}
					}
					else if (this.num6 % 10 == 2)
					{
						if (this.num6 / 10 < 4)
						{
							this.num2_cardState[0] = "4";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 3 && this.num6 / 10 < 8)
						{
							this.num2_cardState[0] = "5";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 7 && this.num6 / 10 < 12)
						{
							this.num2_cardState[0] = "6";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 11 && this.num6 / 10 < 14)
						{
							this.num2_cardState[0] = "7";
							this.num2_cardState[1] = "0123";
						}
					}
					else if (this.num6 % 10 == 3)
					{
						if (this.num6 / 10 < 4)
						{
							this.num2_cardState[0] = "Q";
							this.num2_cardState[1] = "0123";
						}
						else if (this.num6 / 10 > 3 && this.num6 / 10 < 8)
						{
							this.num2_cardState[0] = "K";
							this.num2_cardState[1] = "0123";
						}
					}
					// Area 2 results always carry "0123", so that is the only layout handled here.
					if (this.num2_cardState[1] == string.Empty || this.num2_cardState[1].Length == 0)
					{
						this.GameCenter.SetReport();
					}
					else if (this.num2_cardState[1] == "0123")
					{
						// [0] = "0" (remainder 1 with quotient 0-3) shows ImgJok with bgd_02 at x
						// 80, plus ImgJok03, and no label.
						if (this.num2_cardState[0] == "0")
						{
							this.SetPos.x = 80f;
							this.SetPos.y = -28f;
							this.Pre_UP_ImgJok.transform.localPosition = this.SetPos;
							this.Pre_UP_ImgJok.spriteName = "bgd_02";
							this.Pre_UP_ImgJok.gameObject.SetActive(true);
							this.Pre_UP_ImgJok03.gameObject.SetActive(true);
						}
						else
						{
							// Otherwise four sprites, bgc_01 to bgc_04, are laid out at x -27, 9,
							// 45 and 82, roughly 36 apart. The label at x 102 shows [0]; for
							// example, num6 = 3 gives quotient 0 and remainder 3, so "Q".
							this.SetPos.x = -27f;
							this.SetPos.y = -27f;
							this.Pre_UP_Img05.transform.localPosition = this.SetPos;
							this.SetPos.x = 9f;
							this.SetPos.y = -27f;
							this.Pre_UP_Img06.transform.localPosition = this.SetPos;
							this.SetPos.x = 45f;
							this.SetPos.y = -27f;
							this.Pre_UP_Img07.transform.localPosition = this.SetPos;
							this.SetPos.x = 82f;
							this.SetPos.y = -27f;
							this.Pre_UP_Img08.transform.localPosition = this.SetPos;
							this.SetPos.x = 102f;
							this.SetPos.y = -30f;
							this.Pre_UP_txt.transform.localPosition = this.SetPos;
							this.Pre_UP_Img05.spriteName = "bgc_01";
							this.Pre_UP_Img05.gameObject.SetActive(true);
							this.Pre_UP_Img06.spriteName = "bgc_02";
							this.Pre_UP_Img06.gameObject.SetActive(true);
							this.Pre_UP_Img07.spriteName = "bgc_03";
							this.Pre_UP_Img07.gameObject.SetActive(true);
							this.Pre_UP_Img08.spriteName = "bgc_04";
							this.Pre_UP_Img08.gameObject.SetActive(true);
							this.Pre_UP_txt.text = this.num2_cardState[0];
							this.Pre_UP_txt.gameObject.SetActive(true);
						}
					}
				}
			}
		}
	}
}
