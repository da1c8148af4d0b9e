using System.Collections.Generic;
using System.Linq;
using Game18;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.G7Scene;

namespace Games.Tests
{
    // G7 Game18 draw poker (jobs J22-J25): Game18Main ("Game18/Game18Main") with its prefabs and sounds, and
    // the machines (CNormalMachina, CChargeMachina, CMessageShower, CInfo) as the scene holds them; the main
    // ticks them once a frame.
    public class Game18Tests
    {
        private readonly GameObject m_Prefabs;

        public Game18Tests()
        {
            Player.Reset();
            m_Prefabs = new GameObject("Prefabs");
            m_Prefabs.SetActive(false);
        }

        private Game18Main Main()
        {
            GameObject game = new GameObject("Game18");
            GameObject go = Child(game, "Game18Main");
            go.AddComponent<UISprite>();
            Game18Main main = go.AddComponent<Game18Main>();
            main.m_Sounds = Sounds(20);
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
            return main;
        }

        private static string Face(CCardDisplayer card)
        {
            return card.GetComponentInChildren<UISprite>().spriteName;
        }

        // frames with the main's tick of the machine
        private static void Ticks(CNormalMachina machine, Game18Main main, int max)
        {
            for (int i = 0; i < max && !main.m_bRevealDone; i++)
            {
                Player.Frame(1f / 30f);
                machine.tick();
            }
        }

        [Fact]
        public void J22_FiveCards_DealtFromTheDeck_HoldsKeptOnReveal_PairCardsWin()
        {
            Game18Main main = Main();
            GameObject go = Child(main.transform.parent.gameObject, "NormalMachina");
            CNormalMachina machine = go.AddComponent<CNormalMachina>();
            for (int i = 0; i < 5; i++)
            {
                Child(go, "SelectCard" + i).AddComponent<UIWidget>().gameObject.AddComponent<CSelectCard>();
            }
            machine.initNormalMachina(main.transform.parent.gameObject);

            // the deal: the five cards fly in from the deck and turn over
            main.m_iFinishState = 1;
            machine.slowReveal(1, 5, 9, 14, 30, 4);
            Ticks(machine, main, 300);
            Assert.True(main.m_bRevealDone);
            Assert.Equal(new[] { "01", "05", "09", "14", "30" }, new[] { 0, 1, 2, 3, 4 }.Select(i => Face(machine.getCardDisplayer(i))).ToArray());
            Assert.Equal(-494f + 4 * 208, machine.getCardDisplayer(4).transform.localPosition.x);

            // hold cards 0 and 2 with taps; the unheld ones are turned down
            machine.startSense();
            List<GameObject> keeps = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                keeps.Add(go.transform.Find("SelectCard" + i).GetChild(0).gameObject);
            }
            UICamera.Notify(keeps[0], "OnClick", null);
            UICamera.Notify(keeps[2], "OnClick", null);
            UICamera.Notify(keeps[3], "OnClick", null);
            UICamera.Notify(keeps[3], "OnClick", null);
            Assert.Equal(new List<int> { 1, 0, 1, 0, 0 }, machine.getReserveMap());
            Assert.Equal("00", Face(machine.getCardDisplayer(1)));

            // the reveal: held cards stay, the others turn to the new cards; the pairs (points 3 and 3) win
            main.m_iFinishState = 2;
            main.m_bRevealDone = false;
            machine.slowReveal(1, 6, 9, 10, 20, 3);
            // no more taps once the reveal runs
            UICamera.Notify(keeps[4], "OnClick", null);
            Assert.Equal(0, machine.getReserveMap()[4]);
            Ticks(machine, main, 300);
            Assert.True(main.m_bRevealDone);
            Assert.Equal(new[] { "01", "06", "09", "10", "20" }, new[] { 0, 1, 2, 3, 4 }.Select(i => Face(machine.getCardDisplayer(i))).ToArray());
            Assert.Equal(new List<bool> { false, false, true, true, false }, machine.m_aryWinCard);
            Assert.Equal(180, machine.getCardDisplayer(1).GetComponentInChildren<UISprite>().width);
        }

        [Fact]
        public void J23_DoubleUpRows_ThreeCardsAndSixHistoryCards()
        {
            Game18Main main = Main();
            CChargeMachina charge = Child(main.transform.parent.gameObject, "ChargeMachina").AddComponent<CChargeMachina>();
            charge.initChargeMachina(main.transform.parent.gameObject);
            Assert.Equal("00", Face(charge.getThreeCardsDis(0)));
            charge.setResult(1, 2, 3, 4, 5, 6, 7, 8, 9);
            Assert.Equal(new[] { "01", "02", "03" }, new[] { 0, 1, 2 }.Select(i => Face(charge.getThreeCardsDis(i))).ToArray());
            List<string> history = new List<string>();
            foreach (GameObject card in charge.m_aryHistoryCards)
            {
                history.Add(Face(card.GetComponent<CCardDisplayer>()));
            }
            Assert.Equal(new List<string> { "04", "05", "06", "07", "08", "09" }, history);
            // code 14: point 4, suit 1
            charge.getThreeCardsDis(0).setCardByStandardCode(14);
            Assert.Equal(4, charge.getThreeCardsDis(0).m_iPoint);
            Assert.Equal(1, charge.getThreeCardsDis(0).m_iFlower);
        }
        [Fact]
        public void J24_StateBanners_WinBlinksOnTheTicks_LossShowsGameOver_BigPrizeWord()
        {
            Game18Main main = Main();
            GameObject banners = Child(main.gameObject, "Main");
            foreach (string name in new[] { "SprTime1", "SprTime2", "SprTime3", "SprGameOver", "SprWin", "SprBigCard", "SprSmallCard", "SprFrontSixCard", "SprBet", "SprReveal", "SprReserve", "SprGiveUp" })
            {
                Child(banners, name).AddComponent<UISprite>();
            }
            Child(Child(banners, "chooseBigOrSmall"), "SprRate").AddComponent<UISprite>();
            GameObject word = Child(m_Prefabs, "Word");
            Child(word, "nword").AddComponent<UITexture>();
            Child(word, "word01").AddComponent<UITexture>();
            CMessageShower shower = Child(main.transform.parent.gameObject, "MessageShower").AddComponent<CMessageShower>();
            shower.m_prefabWord = word;
            shower.m_aryNWord = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
            shower.m_aryWord = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
            shower.initMessageShower(main.transform.parent.gameObject);

            // a loss: game over, no win banner
            shower.toStateNone();
            shower.toStateContinueWL(false);
            Assert.True(shower.m_GameOver.gameObject.activeSelf);
            Assert.False(shower.m_Win.gameObject.activeSelf);

            // a win: the banner is on, off after 18 ticks, on again after 32 (the main ticks at double speed)
            shower.toStateNone();
            shower.toStateContinueWL(true);
            Assert.True(shower.m_Win.gameObject.activeSelf);
            Assert.False(shower.m_GameOver.gameObject.activeSelf);
            for (int i = 0; i < 18; i++)
            {
                shower.tick();
            }
            Assert.False(shower.m_Win.gameObject.activeSelf);
            for (int i = 18; i < 32; i++)
            {
                shower.tick();
            }
            Assert.True(shower.m_Win.gameObject.activeSelf);

            // double up or not: the give-up prompt blinks (every 8th tick)
            shower.toStateChargeOrNot();
            Assert.True(shower.m_GiveUp.gameObject.activeSelf);
            bool seenOff = false;
            for (int i = 0; i < 16; i++)
            {
                shower.tick();
                seenOff |= !shower.m_GiveUp.gameObject.activeSelf;
            }
            Assert.True(seenOff);

            // the big prize of level 1 at stage 2: its words and two stage marks
            main.m_iCurrentStage = 2;
            shower.toStateWinBigBounty(1);
            Assert.True(shower.m_word.activeSelf);
            Assert.Same(shower.m_aryWord[1], shower.m_word.transform.Find("word01").GetComponent<UITexture>().mainTexture);
            Assert.Equal(2, shower.m_aryScene.FindAll(s => s.gameObject.activeSelf).Count);
        }

        [Fact]
        public void J25_HelpPages_TabsCentre_AwardShowsItsWordAndCardsOnlyOnTheRulesPage_CloseHidesInfo()
        {
            Game18Main main = Main();
            main.m_GameControl = Control(main.gameObject);
            GameObject infoGo = Child(Child(main.gameObject, "GameControlPanel"), "Info");
            infoGo.AddComponent<UIWidget>();
            infoGo.AddComponent<CInfo>();

            // the help page as its bundle holds it: tabs, the scroll view's 5 pages, the rules page's awards and cards
            GameObject help = new GameObject("Game18Help");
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
            viewPanel.SetRect(0f, 0f, 900f, 600f);
            view.AddComponent<UIScrollView>();
            GameObject grid = Child(view, "Grid");
            page.grid = grid.AddComponent<UIGrid>();
            page.center = grid.AddComponent<UICenterOnChild>();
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
            main.m_InfoPanel.gameObject.SetActive(false);
            Player.Frame(0.03f);
            CInfo info = main.m_Info;
            Assert.NotNull(info);
            Assert.True(main.m_InfoPanel.gameObject.activeSelf);
            Assert.Equal("tab01", page.tabs[0].spriteName);

            // an award click while the first page is centred does nothing
            GameObject straight = explain.transform.Find("awardPanel2").gameObject;
            Frames(30);
            UICamera.Notify(straight, "OnClick", null);
            Assert.Equal("cdd_01", info.m_message.spriteName);

            // the rules tab: its page slides to the centre, then the award shows its marker, word and five cards
            UICamera.Notify(page.tabs[3].gameObject, "OnClick", null);
            Assert.Equal(new[] { "tab00", "tab00", "tab00", "tab01", "tab00" }, page.tabs.Select(t => t.spriteName).ToArray());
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
            Assert.True(page == null);
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Player.Frame(1f / 30f);
            }
        }
    }
}
