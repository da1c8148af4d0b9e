using System.Collections.Generic;
using System.Linq;
using Game18;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;

namespace Games.Tests
{
    // Game18 draw poker: Game18Main ("Game18/Game18Main") with its prefabs, sounds, buttons and
    // banners, and the machines (CNormalMachina, CChargeMachina, CMessageShower, CInfo) as the scene holds them; the
    // game's scene joins 5018 through GameFramework and the main ticks its machines once a frame.
    public class Game18Tests : ServerTests
    {
        private readonly GameObject m_Prefabs;

        public Game18Tests()
        {
            m_Prefabs = new GameObject("Prefabs");
            // An inactive root, so the card, light, keep-frame and word templates below never wake
            // on their own.
            m_Prefabs.SetActive(false);
        }

        private Game18Main Main(GameObject game)
        {
            GameObject go = Child(game, "Game18Main");
            go.AddComponent<UISprite>();
            Game18Main main = go.AddComponent<Game18Main>();
            main.m_Sounds = Sounds(20);
            // Card template: a CCardDisplayer whose first UISprite child carries the face that
            // Face() reads.
            GameObject card = Child(m_Prefabs, "Card");
            card.AddComponent<CCardDisplayer>();
            UISprite face = Child(card, "Face").AddComponent<UISprite>();
            face.width = 180;
            main.m_PrefabCard = card;
            GameObject light = Child(m_Prefabs, "CardLight");
            light.AddComponent<UITexture>();
            main.m_prefabCardLight = light;
            GameObject keep = Child(m_Prefabs, "KeepCard");
            keep.AddComponent<UIWidget>();
            Child(keep, "frame").AddComponent<UISprite>();
            main.m_prefabKeepCard = keep;
            main.m_InfoSprite = go.GetComponent<UISprite>();
            main.m_InfoPanel = Child(go, "InfoPanel").AddComponent<UIPanel>();
            main.m_GameControl = Control(go);
            main.m_btnBet = Child(go, "BtnBet");
            main.m_btnDeal = Child(go, "BtnStart");
            main.m_btnBig = Child(go, "BtnBig");
            main.m_btnSmall = Child(go, "BtnSmall");

            GameObject banners = Child(go, "Main");
            // The banners are given only by name under "Main". The tests reach them through the
            // shower's m_Bet, m_Win, m_GameOver, m_GiveUp and the like.
            foreach (string name in new[] { "SprTime1", "SprTime2", "SprTime3", "SprGameOver", "SprWin", "SprBigCard", "SprSmallCard", "SprFrontSixCard", "SprBet", "SprReveal", "SprReserve", "SprGiveUp" })
            {
                Child(banners, name).AddComponent<UISprite>();
            }
            // SprRate sits one level lower, under chooseBigOrSmall. It is the rate banner that
            // Start shows in the double-up.
            Child(Child(banners, "chooseBigOrSmall"), "SprRate").AddComponent<UISprite>();
            GameObject word = Child(m_Prefabs, "Word");
            Child(word, "nword").AddComponent<UITexture>();
            Child(word, "word01").AddComponent<UITexture>();
            main.m_MessageShower = Child(go, "MessageShower").AddComponent<CMessageShower>();
            main.m_MessageShower.m_prefabWord = word;
            // Three 1x1 textures. The big prize of kind 1 must show index 1 of them, as the
            // banners test checks.
            main.m_MessageShower.m_aryNWord = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
            // One array serves both fields, so both lookups land on the same three textures.
            main.m_MessageShower.m_aryWord = main.m_MessageShower.m_aryNWord;

            GameObject normal = Child(go, "NormalMachina");
            main.m_NormalMachina = normal.AddComponent<CNormalMachina>();
            for (int i = 0; i < 5; i++)
            {
                // Five select slots. Each gets its first child while the game runs, and Tap clicks
                // that child.
                Child(normal, "SelectCard" + i).AddComponent<UIWidget>().gameObject.AddComponent<CSelectCard>();
            }
            main.m_ChargeMachina = Child(go, "ChargeMachina").AddComponent<CChargeMachina>();
            return main;
        }

        // XMain on the server stand-in with 1000 in the purse; the scene joins 5018 and the server's 0x0B enters machine 7
        private Game18Main Entered()
        {
            StartXMain();
            MessageBox();
            TableScene.Lobby(1000);
            // 0x0B, then machine 7 big-endian in two bytes.
            Game18Main main = EnterGame(18, Main, new byte[] { 0x0B, 0, 7 });
            Assert.Equal(7, main.m_GameControl.machineNo);
            return main;
        }

        private static string Face(CCardDisplayer card)
        {
            // Sprite names are two-digit card codes: 1 gives "01", 30 gives "30".
            return card.GetComponentInChildren<UISprite>().spriteName;
        }

        private static string[] Faces(CNormalMachina machine)
        {
            return new[] { 0, 1, 2, 3, 4 }.Select(i => Face(machine.getCardDisplayer(i))).ToArray();
        }

        // a bet and the deal: the server's five cards fly in and turn over, then holds are taken
        private void Deal(Game18Main main, params byte[] cards)
        {
            UICamera.Notify(main.m_btnBet, "OnClick", null);
            // Every bet here is 200, sent as one byte after 20. The lobby money drops by it, 1000
            // -> 800.
            Assert.True(m_Server.Expect(5018, new byte[] { 20, 200 }, 3000));
            UICamera.Notify(main.m_btnDeal, "OnClick", null);
            Assert.True(m_Server.Expect(5018, new byte[] { 21, 200 }, 3000));
            // The five card codes come first; one more byte follows them.
            m_Server.Send(5018, new byte[] { 21 }.Concat(cards).ToArray());
            // The hold prompt (m_Reserve) marks the end of the deal's animation.
            Assert.True(RunUntil(delegate { return main.m_MessageShower.m_Reserve.gameObject.activeSelf; }, 5000));
        }

        // the draw with cards 0 and 2 held (taps on their keep frames; a tap on card 1 after the draw is sent holds
        // nothing): the server's result is revealed
        private void Draw(Game18Main main, params byte[] result)
        {
            Tap(main, 0);
            Tap(main, 2);
            UICamera.Notify(main.m_btnDeal, "OnClick", null);
            // One hold mark per card, 1 meaning held: cards 0 and 2.
            Assert.True(m_Server.Expect(5018, new byte[] { 22, 1, 0, 1, 0, 0 }, 3000));
            // The holds are already sent, so this tap changes nothing.
            Tap(main, 1);
            // The result after 22 holds five cards, one kind byte, a 3-byte win and a 4-byte
            // money, all big-endian.
            m_Server.Send(5018, new byte[] { 22 }.Concat(result).ToArray());
            CMessageShower shower = main.m_MessageShower;
            Assert.True(RunUntil(delegate { return shower.m_Win.gameObject.activeSelf || shower.m_GameOver.gameObject.activeSelf; }, 5000));
        }

        private static void Tap(Game18Main main, int card)
        {
            UICamera.Notify(main.m_NormalMachina.transform.Find("SelectCard" + card).GetChild(0).gameObject, "OnClick", null);
        }

        [Fact]
        public void HandDealtFromTheServersCards_HoldsSent_RevealKeepsThemAndLightsThePair()
        {
            Game18Main main = Entered();
            // the deal before any bet: refused with system message 31
            UICamera.Notify(main.m_btnDeal, "OnClick", null);
            Assert.True(UIMsgBox.IsShow());

            Deal(main, 1, 5, 9, 14, 30, 4);
            Assert.Equal(new[] { "01", "05", "09", "14", "30" }, Faces(main.m_NormalMachina));
            // Cards stand 208 apart from x -494, so card 4 sits at -494 + 832 = 338.
            Assert.Equal(-494f + 4 * 208, main.m_NormalMachina.getCardDisplayer(4).transform.localPosition.x);
            Assert.Equal(800, global::Lobby.BasicInfo.Money);

            // held 1 and 9 stay, the rest turn to the server's cards; the pair of 3s (codes 9, 10) is lit
            Draw(main, 1, 6, 9, 10, 20, 3, 0, 1, 144, 0, 0, 4, 176);
            Assert.Equal(new[] { "01", "06", "09", "10", "20" }, Faces(main.m_NormalMachina));
            Assert.Equal(new[] { false, false, true, true, false }, main.m_NormalMachina.m_aryCardLight.Select(l => l.activeSelf).ToArray());
            Assert.Equal(1200, global::Lobby.BasicInfo.Money);

            // the seat is left and entered again: a fresh hand, no lights, no banner
            EnterAgain(main, new byte[] { 0x0B, 0, 7 });
            // Re-entry clears the hand: every face is back to "00".
            Assert.True(RunUntil(delegate { return Faces(main.m_NormalMachina).All(f => f == "00"); }, 3000));
            Assert.DoesNotContain(main.m_NormalMachina.m_aryCardLight, l => l.activeSelf);
            Assert.False(main.m_MessageShower.m_Win.gameObject.activeSelf);
            Assert.Equal(0, main.m_GameControl.scoreValue);
            Assert.Equal(0, main.m_GameControl.totalBetValue);

            // left while the next deal's cards fly in and entered again: the left round is not revealed, nor the last
            // draw's win and money
            UICamera.Notify(main.m_btnBet, "OnClick", null);
            UICamera.Notify(main.m_btnDeal, "OnClick", null);
            Assert.True(m_Server.Expect(5018, new byte[] { 21, 200 }, 3000));
            Deliver(5018, new byte[] { 21, 1, 5, 9, 14, 30, 4 });
            EnterAgain(main, new byte[] { 0x0B, 0, 7 });
            // 150 frames of 1/30 s make 5 s, long enough for a left-over reveal to have shown.
            Frames(150);
            // 1000 is 1200 less this round's 200 bet. The earlier draw's money is not applied a
            // second time.
            Assert.Equal(1000, global::Lobby.BasicInfo.Money);
            Assert.False(main.m_MessageShower.m_Win.gameObject.activeSelf);
            Assert.False(main.m_MessageShower.m_GiveUp.gameObject.activeSelf);
            Assert.All(Faces(main.m_NormalMachina), f => Assert.Equal("00", f));

            // a hold tapped before the deal holds nothing: all five of the server's cards are dealt
            Tap(main, 0);
            Deal(main, 2, 6, 10, 15, 31, 4);
            Assert.Equal(new[] { "02", "06", "10", "15", "31" }, Faces(main.m_NormalMachina));
        }

        [Fact]
        public void DoubleUp_BigSent_RowsShowTheServersCards()
        {
            Game18Main main = Entered();
            Deal(main, 1, 5, 9, 14, 30, 4);
            Draw(main, 1, 6, 9, 10, 20, 3, 0, 1, 144, 0, 0, 4, 176);

            DoubleUp(main, main.m_btnBig);
            // Big goes out as 1; Small goes out as 0 (see the banners test).
            Assert.True(m_Server.Expect(5018, new byte[] { 23, 1 }, 3000));
            // the machine's three cards, six history cards, big, win 800, money 1600
            m_Server.Send(5018, new byte[] { 23, 41, 2, 3, 4, 5, 6, 7, 8, 9, 1, 0, 3, 32, 0, 0, 6, 64 });
            Assert.True(RunUntil(delegate { return main.m_MessageShower.m_BigCard.gameObject.activeSelf; }, 3000));
            CChargeMachina charge = main.m_ChargeMachina;
            // The first three bytes after 23 are the machine's cards; the next six are the
            // history.
            Assert.Equal(new[] { "41", "02", "03" }, new[] { 0, 1, 2 }.Select(i => Face(charge.getThreeCardsDis(i))).ToArray());
            Assert.Equal(new[] { "04", "05", "06", "07", "08", "09" }, charge.m_aryHistoryCards.Cast<GameObject>().Select(c => Face(c.GetComponent<CCardDisplayer>())).ToArray());
            Assert.True(main.m_MessageShower.m_Win.gameObject.activeSelf);
            // Money 0,0,6,64 = 6 * 256 + 64 = 1600.
            Assert.Equal(1600, global::Lobby.BasicInfo.Money);
        }

        // the win has blinked: the give-up prompt (its stage marks are returned); Big is not taken yet, Start takes
        // the double-up (the rate shows), then Big or Small
        private bool[] DoubleUp(Game18Main main, GameObject bigOrSmall)
        {
            CMessageShower shower = main.m_MessageShower;
            Assert.True(RunUntil(delegate { return shower.m_GiveUp.gameObject.activeSelf; }, 5000));
            // The marks are read at the prompt, before this double-up changes them.
            bool[] marks = Marks(shower);
            UICamera.Notify(main.m_btnBig, "OnClick", null);
            Assert.False(shower.m_Rate.gameObject.activeSelf);
            UICamera.Notify(main.m_btnDeal, "OnClick", null);
            Assert.True(shower.m_Rate.gameObject.activeSelf);
            UICamera.Notify(bigOrSmall, "OnClick", null);
            return marks;
        }

        private static bool[] Marks(CMessageShower shower)
        {
            return shower.m_aryScene.Select(s => s.gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void Banners_BetPromptBlinks_ALossShowsGameOver_BigPrizeWords_GiveUpPrompt_StageMarks()
        {
            Game18Main main = Entered();
            CMessageShower shower = main.m_MessageShower;
            Assert.True(RunUntil(delegate { return shower.m_Bet.gameObject.activeSelf; }, 3000));

            // a loss: game over, no win, and no double-up to ask for
            Deal(main, 1, 5, 9, 14, 30, 4);
            // Kind 4, no win. Money 0,0,3,32 = 800, which is 1000 less the 200 bet.
            Draw(main, 1, 6, 9, 13, 20, 4, 0, 0, 0, 0, 0, 3, 32);
            Assert.True(shower.m_GameOver.gameObject.activeSelf);
            Assert.False(shower.m_Win.gameObject.activeSelf);
            // Small after a loss opens no double-up, so the rate stays hidden.
            UICamera.Notify(main.m_btnSmall, "OnClick", null);
            Assert.False(shower.m_Rate.gameObject.activeSelf);

            // the next round wins a big prize (kind 1, all five cards): its words, and the banner is on, goes off
            // and comes back as the main ticks
            Deal(main, 1, 5, 9, 14, 30, 4);
            Assert.False(shower.m_GameOver.gameObject.activeSelf);
            // Kind 1 with win 800. Money 5 * 256 + 120 = 1400, which is 800 - 200 + 800.
            Draw(main, 1, 5, 9, 13, 17, 1, 0, 3, 32, 0, 0, 5, 120);
            Assert.True(shower.m_word.activeSelf);
            // Kind 1 picks texture 1 of m_aryNWord.
            Assert.Same(shower.m_aryNWord[1], shower.nWord.mainTexture);
            Assert.True(RunUntil(delegate { return !shower.m_Win.gameObject.activeSelf; }, 3000));
            Assert.True(RunUntil(delegate { return shower.m_Win.gameObject.activeSelf; }, 3000));

            // two double-ups won in a row: a stage mark each at the next prompt
            Assert.Equal(new[] { false, false, false }, DoubleUp(main, main.m_btnBig));
            Assert.True(m_Server.Expect(5018, new byte[] { 23, 1 }, 3000));
            // won: 1600, money 2200; then small wins 3200, money 3800
            Deliver(5018, new byte[] { 23, 41, 2, 3, 4, 5, 6, 7, 8, 9, 1, 0, 6, 64, 0, 0, 8, 152 });
            Assert.Equal(new[] { true, false, false }, DoubleUp(main, main.m_btnSmall));
            Assert.True(m_Server.Expect(5018, new byte[] { 23, 0 }, 3000));
            // Win 12 * 256 + 128 = 3200 and money 14 * 256 + 216 = 3800.
            Deliver(5018, new byte[] { 23, 5, 2, 3, 41, 5, 6, 7, 8, 9, 0, 0, 12, 128, 0, 0, 14, 216 });
            Assert.True(RunUntil(delegate { return shower.m_GiveUp.gameObject.activeSelf; }, 5000));
            Assert.Equal(new[] { true, true, false }, Marks(shower));
            Assert.Equal(3800, global::Lobby.BasicInfo.Money);

            // Bet gives up: the next bet, and the marks start again
            UICamera.Notify(main.m_btnBet, "OnClick", null);
            Assert.True(m_Server.Expect(5018, new byte[] { 20, 200 }, 3000));
            Assert.Equal(new[] { false, false, false }, Marks(shower));
            Assert.False(shower.m_GiveUp.gameObject.activeSelf);
        }

        [Fact]
        public void HelpPages_TabsCentre_AwardShowsItsWordAndCardsOnlyOnTheRulesPage_CloseHidesInfo()
        {
            Game18Main main = Main(new GameObject("Game18"));
            GameObject infoGo = Child(Child(main.gameObject, "GameControlPanel"), "Info");
            infoGo.AddComponent<UIWidget>();
            infoGo.AddComponent<CInfo>();

            // the help page as its bundle holds it: tabs, the scroll view's 5 pages, the rules page's awards and cards
            GameObject help = new GameObject("Game18Help");
            // Built inactive, so the page wakes with all its children present.
            help.SetActive(false);
            help.AddComponent<UIPanel>();
            Game18Help page = help.AddComponent<Game18Help>();
            page.tabs = new UISprite[5];
            for (int i = 1; i <= 5; i++)
            {
                page.tabs[i - 1] = Child(help, "BtnTab" + i).AddComponent<UISprite>();
            }
            Child(help, "infoBg").AddComponent<UISprite>();
            Child(help, "Panel");
            page.btnLeft = Child(help, "BtnLeft");
            page.btnRight = Child(help, "BtnRight");
            page.btnClose = Child(help, "BtnClose");
            GameObject view = Child(help, "Scroll View");
            UIPanel viewPanel = view.AddComponent<UIPanel>();
            // A 900 x 600 clip area for the five pages.
            viewPanel.SetRect(0f, 0f, 900f, 600f);
            view.AddComponent<UIScrollView>();
            GameObject grid = Child(view, "Grid");
            page.grid = grid.AddComponent<UIGrid>();
            page.center = grid.AddComponent<UICenterOnChild>();
            // Pages "00" to "04". "03" is the rules page, reached through tab index 3.
            for (int i = 0; i < 5; i++)
            {
                GameObject pageGo = Child(grid, "0" + i);
                pageGo.AddComponent<UISprite>();
                pageGo.AddComponent<BoxCollider>();
            }
            GameObject rules = grid.transform.Find("03").gameObject;
            GameObject poker = Child(rules, "poker");
            poker.AddComponent<UIWidget>();
            for (int i = 1; i <= 5; i++)
            {
                Child(poker, "card" + i).AddComponent<UISprite>();
            }
            Child(rules, "word").AddComponent<UISprite>();
            GameObject explain = Child(rules, "explain");
            explain.AddComponent<UIWidget>();
            for (int i = 0; i < 10; i++)
            {
                GameObject award = Child(explain, "awardPanel" + i);
                award.AddComponent<UIWidget>();
                Child(award, "award" + i).AddComponent<UISprite>();
            }
            help.SetActive(true);
            // The info panel is off before the first frame. The assertion below shows that the
            // page turns it back on.
            main.m_InfoPanel.gameObject.SetActive(false);
            Player.Frame(0.03f);
            CInfo info = main.m_Info;
            Assert.NotNull(info);
            Assert.True(main.m_InfoPanel.gameObject.activeSelf);
            Assert.Equal("tab01", page.tabs[0].spriteName);

            // an award click while the first page is centred does nothing
            GameObject straight = explain.transform.Find("awardPanel2").gameObject;
            // 30 frames (1 s) with the first page centred.
            Frames(30);
            UICamera.Notify(straight, "OnClick", null);
            Assert.Equal("cdd_01", info.m_message.spriteName);

            // the rules tab: its page slides to the centre, then the award shows its marker, word and five cards
            UICamera.Notify(page.tabs[3].gameObject, "OnClick", null);
            Assert.Equal(new[] { "tab00", "tab00", "tab00", "tab01", "tab00" }, page.tabs.Select(t => t.spriteName).ToArray());
            // 60 frames (2 s) for the rules page to slide to the centre.
            Frames(60);
            UICamera.Notify(straight, "OnClick", null);
            Assert.Equal("cdd_03", info.m_message.spriteName);
            Assert.True(straight.transform.Find("award2").gameObject.activeSelf);
            Assert.False(explain.transform.Find("awardPanel0/award0").gameObject.activeSelf);
            Assert.Equal(new[] { "02", "06", "10", "14", "18" }, new[] { 1, 2, 3, 4, 5 }.Select(i => poker.transform.Find("card" + i).GetComponent<UISprite>().spriteName).ToArray());

            // close: the info is hidden and the page is gone
            UICamera.Notify(page.btnClose, "OnClick", null);
            Player.Frame(0.03f);
            Assert.False(main.m_InfoPanel.gameObject.activeSelf);
            Assert.False(main.m_InfoSprite.gameObject.activeSelf);
            // Unity's == treats a destroyed object as null, so this checks that the page was
            // destroyed.
            Assert.True(page == null);
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Frames here last 1/30 s, so 30 frames make one second.
                Player.Frame(1f / 30f);
            }
        }
    }
}
