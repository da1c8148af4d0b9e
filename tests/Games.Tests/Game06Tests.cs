using Game06;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;

namespace Games.Tests
{
    // Game06 Black Pine: Game06Center at "Game06/GameRoot" with its cards, preview, frames,
    // award banners and score digits as the scene holds them; bytes go to the server stand-in on service 5006.
    public class Game06Tests : ServerTests
    {
        /// <summary>
        /// Returns the sprite so that fields such as ForTwoImg and the banner words can hold it.
        /// </summary>
        private static UISprite Sprite(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        /// <summary>
        /// Returns the Animation so that the banner fields WinBonus_Anim to WinLV1_Anim can keep
        /// it.
        /// </summary>
        private static Animation Anim(GameObject go)
        {
            return go.AddComponent<Animation>();
        }

        // the next-card preview: PreView_Up / PreView_Down with the children PreviewInit finds
        private static Game06PreView PreView(GameObject parent)
        {
            // The up view gets twelve image slots and two labels, and the down view seven slots
            // and two labels; the preview test reads Pre_Img03, Pre_Img05, Pre_txt and Pre_txt_01
            // under PreView_Up.
            GameObject go = Child(parent, "PreViewCalc");
            Game06PreView preview = go.AddComponent<Game06PreView>();
            preview.PreView_Up = Child(go, "PreView_Up");
            preview.PreView_Down = Child(go, "PreView_Down");
            foreach (string name in new[] { "Pre_Img01", "Pre_Img02", "Pre_Img03", "Pre_Img04", "Pre_Img05", "Pre_Img06", "Pre_Img07", "Pre_Img08", "Pre_ImgJok", "Pre_ImgJok02", "Pre_ImgJok03", "Pre_ImgJok04" })
            {
                Sprite(preview.PreView_Up, name);
            }
            Child(preview.PreView_Up, "Pre_txt").AddComponent<UILabel>();
            Child(preview.PreView_Up, "Pre_txt_01").AddComponent<UILabel>();
            // ForTwoImg is nested one level deeper, under ForTwo, rather than beside the other
            // slots.
            preview.ForTwoImg = Sprite(Child(preview.PreView_Up, "ForTwo"), "ForTwoImg");
            foreach (string name in new[] { "Pre_Img01", "Pre_Img02", "Pre_Img03", "Pre_Img04", "Pre_ImgJok", "Pre_ImgJok02", "Pre_ImgS02" })
            {
                Sprite(preview.PreView_Down, name);
            }
            Child(preview.PreView_Down, "Pre_txt").AddComponent<UILabel>();
            Child(preview.PreView_Down, "Pre_txtS02").AddComponent<UILabel>();
            return preview;
        }

        // Game06/GameRoot as the scene holds it
        // the game's "Game06" (under the session frame's root, if given) with its GameRoot
        private static Game06Center Center(bool serverMode, GameObject parent = null)
        {
            GameObject game = parent == null ? new GameObject("Game06") : Child(parent, "Game06");
            // As in Game03, the game stays inactive while being built, so Awake waits for the full
            // hierarchy.
            game.SetActive(false);
            GameObject root = Child(game, "GameRoot");
            Game06Center center = root.AddComponent<Game06Center>();
            center.m_bIsServerMode = serverMode;
            center.Sounds = Sounds(10);
            // The total-card array is empty, so anything looping over it does nothing.
            center.m_TotalCard = new UISprite[0];
            center.m_GameControl = Control(root);

            GameObject panel = Child(root, "GamePanel");
            // the frames are awake before the row that hides them
            GameObject frames = new GameObject("CardsFrame");
            for (int i = 0; i < 7; i++)
            {
                GameObject frame = Child(frames, "Frame0" + (i + 1));
                // Every frame starts with sprite "bga_002" and ShineSpeed 5; the award test
                // expects Frame01 to Frame07 to show or hide by these names.
                frame.AddComponent<UISprite>().spriteName = "bga_002";
                frame.AddComponent<Game06FrameUnit>().ShineSpeed = 5;
            }
            center.CardFrame = frames.AddComponent<Game06FrameShine>();
            frames.transform.parent = panel.transform;
            GameObject cards = Child(panel, "Cards");
            // cards[0] to cards[6] are named Card1 to Card7, and their flip state is what the bet
            // test waits on.
            for (int i = 0; i < 7; i++)
            {
                GameObject card = Child(cards, "Card" + (i + 1));
                card.AddComponent<UISprite>();
                center.cards[i] = card.AddComponent<Game06MyAnim>();
                center.cards[i].Speed = 15f;
            }
            GameObject view = Child(Child(panel, "ViewPanel"), "PreView");
            GameObject right = Child(view, "PreView_Right");
            Sprite(right, "Pre_One");
            Sprite(right, "Pre_Two");
            GameObject formula = Child(panel, "FormulaView");
            GameObject pull = Child(panel, "PullBotton");
            // The view animation on GamePanel moves PreView, FormulaView and the pull button at
            // these speeds; 40 frames in the preview test give each slide time to finish.
            center.PreViewPanel = panel.AddComponent<Game06ViewAnim>();
            center.PreViewPanel.PreView = view.transform;
            center.PreViewPanel.FormulaView = formula.transform;
            center.PreViewPanel.PullBotton = pull.transform;
            center.PreViewPanel.btnPullBotton = pull.AddComponent<UIButton>();
            center.PreViewPanel.Speed_PreviewPanel = 50f;
            center.PreViewPanel.Speed_FormulaViewPanel = 50f;
            center.PreViewPanel.Speed_Btn = 10f;
            // The preview sits on the root rather than in the panel and gets a back-reference to
            // the center.
            center.m_CardPreview = PreView(root);
            center.m_CardPreview.GameCenter = center;
            center.m_CardsCheck = Child(root, "CheckCard").AddComponent<Game06CheckCard>();

            center.GameStateParent = Child(root, "GameStateParent");
            center.GameState = Sprite(center.GameStateParent, "GameState");
            center.m_btnBet = Child(root, "BtnBet").AddComponent<UIButton>();
            center.m_btnDeal = Child(root, "BtnStart").AddComponent<UIButton>();
            center.WinState = Child(root, "WinState");
            center.WinBonus = Child(root, "WinBonus");
            center.WinBonus_Anim = Anim(center.WinBonus);
            center.WinLV3 = Child(root, "WinLV3");
            center.WinLV3_Anim = Anim(center.WinLV3);
            center.WinLV3_Word = Sprite(center.WinLV3, "Word");
            center.WinLV2 = Child(root, "WinLV2");
            center.WinLV2_Anim = Anim(center.WinLV2);
            center.WinLV2_Word = Sprite(center.WinLV2, "Word");
            center.WinLV1 = Child(root, "WinLV1");
            center.WinLV1_Anim = Anim(center.WinLV1);
            center.WinLV1_Word = Sprite(center.WinLV1, "Word");
            // The banners start hidden, so one becoming active, such as WinLV2 for a full house,
            // marks the award show.
            foreach (GameObject banner in new[] { center.WinBonus, center.WinLV1, center.WinLV2, center.WinLV3 })
            {
                banner.SetActive(false);
            }
            GameObject score = Child(root, "ScoreCtrl");
            // The seven digit sprites exist before Game06ScoreCtrl is added, so they are there
            // when it wakes on activation.
            for (int i = 1; i <= 7; i++)
            {
                Sprite(score, "Num" + i);
            }
            center.ScoreCtrl = score.AddComponent<Game06ScoreCtrl>();

            game.SetActive(true);
            Player.Frame(0.03f);
            return center;
        }

        // XMain on the server stand-in with 1000 in the purse, the game entered through its session frame on 5006
        // by the server's 0x0B at machine 5
        private Game06Center EnteredCenter()
        {
            StartXMain();
            MessageBox();
            TableScene.Lobby(1000);
            // Machine 5 arrives as two bytes, 0 and 5, after 0x0B.
            return EnterGame(6, delegate (GameObject root) { return Center(true, root); }, new byte[] { 0x0B, 0, 5 });
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Player.Frame(0.03f);
            }
        }

        [Fact]
        public void BetAndDeal_DealBeforeBetRefused_BetSendsAndDeducts_FirstTwoCardsFlip()
        {
            Game06Center center = EnteredCenter();
            Assert.Equal(5, center.m_GameControl.machineNo);

            // Deal before any bet: message box (system message 31), nothing sent
            center.OnButtonClick(center.m_btnDeal.gameObject);
            Assert.True(UIMsgBox.IsShow());

            center.OnButtonClick(center.m_btnBet.gameObject);
            // A bet of 200 fits in one byte after 20; the purse drops from 1000 to 800 at once,
            // and Card1 shows sprite "140" until cards arrive.
            Assert.True(m_Server.Expect(5006, new byte[] { 20, 200 }, 3000));
            Assert.Equal(800, global::Lobby.BasicInfo.Money);
            Assert.Equal(200, center.m_GameControl.totalBetValue);
            Assert.Equal("140", center.cards[0].GetComponent<UISprite>().spriteName);

            // bet 1's cards: area 1, 7 of suit 1 and 8 of suit 3
            m_Server.Send(5006, new byte[] { 21, 1, 71, 83 });
            // The wait lasts until Card2 starts turning, then 10 frames let both flips end in IDLE
            // with sprites "71" and "83".
            Assert.True(RunUntil(delegate { return center.cards[1].m_State == Game06MyAnim.Anim_State.TurnLeft; }, 3000));
            Frames(10);
            Assert.Equal("71", center.cards[0].GetComponent<UISprite>().spriteName);
            Assert.Equal("83", center.cards[1].GetComponent<UISprite>().spriteName);
            Assert.Equal(Game06MyAnim.Anim_State.IDLE, center.cards[1].m_State);
            // both cards stopped: the buttons are back and the preview shows what completes a hand
            Assert.True(center.m_btnBet.isEnabled);
            Assert.True(center.m_CardPreview.PreView_Up.transform.Find("Pre_Img01").gameObject.activeSelf);
        }

        [Fact]
        public void AwardShow_FullHouseBlinksItsCardsRunsScore_SettlesOnServersMoney()
        {
            Game06Center center = EnteredCenter();
            center.OnButtonClick(center.m_btnBet.gameObject);
            // The first two cards are 113 and 112; the bet button turning enabled again marks the
            // end of their flips.
            m_Server.Send(5006, new byte[] { 21, 1, 113, 112 });
            Assert.True(RunUntil(delegate { return center.m_btnBet.isEnabled; }, 3000));

            center.OnButtonClick(center.m_btnDeal.gameObject);
            // The deal sends 21 and the bet of 200.
            Assert.True(m_Server.Expect(5006, new byte[] { 21, 200 }, 3000));
            // result: area 1, 7 cards, bet 200, normal win 600, full house (5), no bonus, final money 1500
            // (the client counts 800 + 600: the server's money wins)
            m_Server.Send(5006, new byte[] { 24, 1, 113, 110, 112, 93, 92, 52, 61, 0, 200, 0, 2, 88, 5, 0, 0, 0, 0, 0, 0, 5, 220 });
            Assert.True(RunUntil(delegate { return center.WinLV2.activeSelf; }, 3000));
            Assert.Equal("lv2_word_07", center.WinLV2_Word.spriteName);
            // Card5 shows 61 and Card7 shows 93, although these are not the fifth and seventh
            // codes of the message, so the shown order differs from the byte order.
            Assert.Equal("61", center.cards[4].GetComponent<UISprite>().spriteName);
            Assert.Equal("93", center.cards[6].GetComponent<UISprite>().spriteName);
            // three 11s (Card1, Card2, Card6) and two 9s (Card3, Card7) blink; Card4, Card5 do not
            GameObject frames = center.CardFrame.gameObject;
            foreach (string on in new[] { "Frame01", "Frame02", "Frame03", "Frame06", "Frame07" })
            {
                Assert.True(frames.transform.Find(on).gameObject.activeSelf, on);
            }
            Assert.False(frames.transform.Find("Frame04").gameObject.activeSelf);
            Assert.False(frames.transform.Find("Frame05").gameObject.activeSelf);

            // With a win of 600, ScoreNums 2, 3 and 4 read 0, 0, 6, so the higher index holds the
            // higher place.
            Assert.True(RunUntil(delegate { return center.ScoreCtrl.IsRunOver(); }, 5000));
            Assert.Equal(new[] { "0", "0", "6" }, new[] { center.ScoreCtrl.ScoreNums[2].spriteName, center.ScoreCtrl.ScoreNums[3].spriteName, center.ScoreCtrl.ScoreNums[4].spriteName });
            // When "please_bet" returns, the purse is the server's 1500 rather than the client's
            // 800 + 600 = 1400.
            Assert.True(RunUntil(delegate { return center.GameState.spriteName == "please_bet"; }, 10000));
            Assert.Equal(1500, global::Lobby.BasicInfo.Money);
            // The frames are hidden again after settlement.
            Assert.False(frames.transform.Find("Frame01").gameObject.activeSelf);
        }

        [Fact]
        public void Preview_FirstCardShowsWhatCompletes_UnknownCodeShowsNothing_PanelSwaps()
        {
            // This is a standalone center; PreviewReset before each calculation clears the
            // previous slots.
            Game06Center center = Center(false);
            Game06PreView preview = center.m_CardPreview;
            GameObject up = preview.PreView_Up;
            preview.PreviewReset();
            // Code "142" leaves Pre_Img03 hidden.
            preview.CalculatePreview01(1, "1", "142");
            Assert.False(up.transform.Find("Pre_Img03").gameObject.activeSelf);

            preview.PreviewReset();
            // First card "12" fills Pre_Img03 with bgc_01 and the list "2, 3 ", and Pre_Img05 with
            // bgc_02 and "4, 5, 6, 7 ", each with its trailing space.
            preview.CalculatePreview01(1, "1", "12");
            Assert.Equal("bgc_01", up.transform.Find("Pre_Img03").GetComponent<UISprite>().spriteName);
            Assert.Equal("2, 3 ", up.transform.Find("Pre_txt_01").GetComponent<UILabel>().text);
            Assert.Equal("bgc_02", up.transform.Find("Pre_Img05").GetComponent<UISprite>().spriteName);
            Assert.Equal("4, 5, 6, 7 ", up.transform.Find("Pre_txt").GetComponent<UILabel>().text);

            // the pull button slides the preview away and the formula panel in, and back
            center.PreViewPanel.OnButtonClick(new GameObject("ViewChangeBtn"));
            Frames(40);
            Assert.False(center.PreViewPanel.PreView.gameObject.activeSelf);
            Assert.True(center.PreViewPanel.FormulaView.gameObject.activeSelf);
            Assert.True(center.PreViewPanel.btnPullBotton.enabled);
            center.PreViewPanel.OnButtonClick(new GameObject("ViewChangeBtn"));
            Frames(40);
            Assert.True(center.PreViewPanel.PreView.gameObject.activeSelf);
            Assert.False(center.PreViewPanel.FormulaView.gameObject.activeSelf);
        }

        [Fact]
        public void Help_TabsCentreTheirPage_AwardButtonShowsItsHand_CloseDestroys()
        {
            GameObject go = new GameObject("Game06Help");
            go.SetActive(false);
            Game06Help help = go.AddComponent<Game06Help>();
            help.Sounds = Sounds(2);
            GameObject view = Child(go, "Scroll View");
            view.AddComponent<UIPanel>();
            GameObject grid = Child(view, "Grid");
            help.grid = grid.AddComponent<UIGrid>();
            help.center = grid.AddComponent<UICenterOnChild>();
            help.tabs = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                // Pages are named "00", "01" and "02", which the Find calls below rely on; the
                // tabs sit on the help object itself.
                GameObject page = Child(grid, "0" + i);
                help.tabs[i] = Sprite(go, "Tab" + i);
            }
            Child(grid.transform.Find("01").gameObject, "ShowCardsBtn_N");
            Child(grid.transform.Find("02").gameObject, "ShowCardsBtn_B");
            help.btnLeft = Child(go, "BtnLeft");
            help.btnRight = Child(go, "BtnRight");
            help.btnClose = Child(go, "BtnClose");

            Game06HelpAwards awards = go.AddComponent<Game06HelpAwards>();
            awards.CardAward_N = Sprite(go, "CardAward_N");
            awards.CardAward_B = Sprite(go, "CardAward_B");
            awards.CardAwardText_N = Child(go, "Text_N").AddComponent<UILabel>();
            awards.CardAwardText_B = Child(go, "Text_B").AddComponent<UILabel>();
            // There are nine frame buttons for the normal awards and six for the bonus awards.
            for (int i = 0; i < 9; i++)
            {
                awards.BtnFrames_N[i] = Child(go, "Frame_N" + i).AddComponent<UIButton>();
            }
            for (int i = 0; i < 6; i++)
            {
                awards.BtnFrames_B[i] = Child(go, "Frame_B" + i).AddComponent<UIButton>();
            }
            GameObject poker1 = Child(grid.transform.Find("01").gameObject, "poker");
            Child(poker1, "word").AddComponent<UILabel>();
            Sprite(poker1, "Game06SpriteCardExp");
            GameObject poker2 = Child(grid.transform.Find("02").gameObject, "poker");
            Child(poker2, "word").AddComponent<UILabel>();
            Sprite(poker2, "Game06SpriteCardExp2");
            go.SetActive(true);
            Frames(1);
            // After one frame the first tab shows as selected ("tab01") and the others as "tab00".
            Assert.Equal("tab01", help.tabs[0].spriteName);

            UICamera.Notify(help.tabs[2].gameObject, "OnClick", null);
            Assert.Equal(new[] { "tab00", "tab00", "tab01" }, new[] { help.tabs[0].spriteName, help.tabs[1].spriteName, help.tabs[2].spriteName });
            // right of the last page wraps to the first
            UICamera.Notify(help.btnRight, "OnClick", null);
            Assert.Equal("tab01", help.tabs[0].spriteName);

            // Btn_N_Flush marks frame 5 as "bud_01", masks the other normal frames and sets the
            // award sprite and page 01's example card.
            awards.OnButtonClick(new GameObject("Btn_N_Flush"));
            Assert.Equal("bud_01", awards.BtnFrames_N[5].normalSprite);
            Assert.Equal("mask", awards.BtnFrames_N[0].normalSprite);
            Assert.Equal("poker_flush", awards.CardAward_N.spriteName);
            Assert.Equal("Game06_cardtype6", poker1.transform.Find("Game06SpriteCardExp").GetComponent<UISprite>().spriteName);

            UICamera.Notify(help.btnClose, "OnClick", null);
            Frames(1);
            // Unity's overloaded == makes a destroyed object compare equal to null, which shows
            // the close button destroyed the help.
            Assert.True(go == null);
        }

        [Fact]
        public void TestAwardPanel_FullHouseDealsThenShowsAward_RestartResetsCards()
        {
            Game06Center center = Center(false);
            GameObject go = Child(center.gameObject, "BtnTestAward");
            go.SetActive(false);
            // The panel is wired while inactive and linked to the center's card checker; IsDefault
            // is set before it wakes.
            Game06BtnTestAward panel = go.AddComponent<Game06BtnTestAward>();
            panel.IsDefault = true;
            panel.CheckCard = center.m_CardsCheck;
            go.SetActive(true);
            GameObject button = new GameObject("Btn_FullHouse");

            panel.OnButtonClick(button);
            // the deal sound plays once
            Assert.Single(GameObject.Find("SoundPlayer").GetComponents<AudioSource>(), s => s.clip == center.Sounds[1]);
            // The first press deals 113 and 112; the wait lasts until the bet button is back and
            // Card2 has stopped.
            Assert.True(RunUntil(delegate { return center.m_btnBet.isEnabled && center.cards[1].m_State == Game06MyAnim.Anim_State.IDLE; }, 3000));
            Assert.Equal("113", center.cards[0].GetComponent<UISprite>().spriteName);
            Assert.Equal("112", center.cards[1].GetComponent<UISprite>().spriteName);

            // The second press completes the full house and shows WinLV2 with "lv2_word_07".
            panel.OnButtonClick(button);
            Assert.True(RunUntil(delegate { return center.WinLV2.activeSelf; }, 3000));
            Assert.Equal("lv2_word_07", center.WinLV2_Word.spriteName);
            Assert.Equal("92", center.cards[2].GetComponent<UISprite>().spriteName);

            // Btn_Restart puts every one of the seven cards back to sprite "140".
            panel.OnButtonClick(new GameObject("Btn_Restart"));
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal("140", center.cards[i].GetComponent<UISprite>().spriteName);
            }
        }
    }
}
