/*
 * Drives the scratch-lottery game through a scene built in code. Enter wires the game root while
 * it is inactive, activates it and waits for the entry body. Each test then pushes server packets
 * on service 5000 and checks page visibility, cell labels and the scratch layers' pixel alpha.
 * Cell gives every card cell an opaque layer texture, so a scratched pixel reads alpha 0 against
 * an untouched 1. Sent looks for an outgoing body by its length and its first three bytes.
 */
using Game19;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;

namespace Games.Tests
{
    // Game19 scratch lottery: Game19 with its page (GamePageMgr), cells (GameItemMgr + Scratch on a
    // UI2DSprite) and the cursor as the scene holds them; packets go over the main service of the server stand-in.
    public class Game19Tests : ServerTests
    {
        /// <summary>
        /// Builds one card cell at the given local position: a number label, a prize label, and a
        /// Layer child whose UI2DSprite shows a fresh 40×40 texture that the Scratch component on
        /// the same object clears.
        /// </summary>
        private static GameItemMgr Cell(GameObject parent, string name, Vector3 position)
        {
            GameObject go = Child(parent, name);
            go.transform.localPosition = position;
            GameItemMgr cell = go.AddComponent<GameItemMgr>();
            cell.m_Number = Child(go, "Number").AddComponent<UILabel>();
            cell.m_Prize = Child(go, "Prize").AddComponent<UILabel>();
            GameObject layer = Child(go, "Layer");
            Texture2D texture = new Texture2D(40, 40);
            // All 1600 pixels start opaque gray, so any pixel that Alpha later reads as 0 can only
            // have been cleared by scratching.
            Color[] opaque = new Color[40 * 40];
            for (int i = 0; i < opaque.Length; i++)
            {
                opaque[i] = Color.gray;
            }
            texture.SetPixels(opaque);
            layer.AddComponent<UI2DSprite>().sprite2D = Sprite.Create(texture, new Rect(0, 0, 40, 40), Vector2.zero);
            cell.m_Scratch = layer.AddComponent<Scratch>();
            return cell;
        }

        private static UISprite SizeButton(GameObject parent, string name, int width, UIAtlas atlas)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            UISprite sprite = go.AddComponent<UISprite>();
            sprite.atlas = atlas;
            sprite.width = width;
            return sprite;
        }

        // a body on the main service (the redeem hubs' packets)
        private bool Sent(params byte[] body)
        {
            // For the three-byte bodies the tests pass, this is an exact match; a longer expected
            // body would match on its first three bytes alone.
            return m_Server.ReceivedBodies(5000).Exists(b => b.Length == body.Length && b[0] == body[0] && b[1] == body[1] && b[2] == body[2]);
        }

        private static float Alpha(GameItemMgr cell, int x, int y)
        {
            // Reads the texture that Cell created for this layer, at pixel (x, y) counted from its
            // bottom-left corner.
            return cell.m_Scratch.GetComponent<UI2DSprite>().sprite2D.texture.GetPixel(x, y).a;
        }

        // XMain in a login session, the cursor, and the lottery scene (2 fruit cells, WuKong: lucky cell + 3 player
        // cells); the game has sent its entry {0,101,19}
        private GamePageMgr Enter()
        {
            XMain main = StartXMain();
            MessageBox();
            // a login session: the main service carries the lottery's packets
            main.Login("player", "password", string.Empty);
            TableScene.Lobby(1000);
            UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();

            GameObject cursorGo = new GameObject("Cursor");
            UISprite cursorSprite = Child(cursorGo, "Sprite").AddComponent<UISprite>();
            cursorGo.AddComponent<UICursor>();

            GameObject root = new GameObject("Game19");
            // Kept inactive until every field below is set, so the game's components wake with
            // their references already in place.
            root.SetActive(false);
            RentetiaIOStream io = root.AddComponent<RentetiaIOStream>();
            // Tagged 19, the first byte of every lottery packet the tests send to the game.
            io.firstByte = 19;
            Game19.Game19 game = root.AddComponent<Game19.Game19>();
            game.m_NetIO = io;
            game.m_SoundPlayer = root.AddComponent<AudioSource>();
            game.m_Sounds = Sounds(5);
            game.m_MainPage = Child(root, "MainPage");
            game.m_GamePage = Child(root, "GamePage");
            // Starts hidden; the card packet is what the tests expect to show it.
            game.m_GamePage.SetActive(false);
            GamePageMgr page = game.m_GamePage.AddComponent<GamePageMgr>();
            game.m_GamePageMgr = page;
            page.m_Game19 = game;
            page.m_Cursor = cursorSprite;
            page.m_FruitGame = Child(game.m_GamePage, "Fruit");
            page.m_WuKongGame = Child(game.m_GamePage, "WuKong");
            // Fruit cells sit 100 apart along x with cell 0 at the origin, so the first test's
            // pointer lies over cell 0 and not cell 1.
            page.m_AllFruitItem = new[] { Cell(page.m_FruitGame, "Cell0", Vector3.zero), Cell(page.m_FruitGame, "Cell1", new Vector3(100, 0, 0)) };
            page.m_AllWuKongItem = new[] { Cell(page.m_WuKongGame, "Cell0", Vector3.zero), Cell(page.m_WuKongGame, "Cell1", new Vector3(100, 0, 0)),
                Cell(page.m_WuKongGame, "Cell2", new Vector3(200, 0, 0)), Cell(page.m_WuKongGame, "Cell3", new Vector3(300, 0, 0)) };
            GameObject exchange = Child(game.m_GamePage, "Exchange");
            exchange.AddComponent<BoxCollider>();
            page.m_ExchangeBtn = exchange.AddComponent<UIButton>();
            // Two coin-size buttons, 20 and 40 wide; the first test reads the first button's
            // sprite name after the pointer moves.
            page.m_AllSizeBtn = new[] { SizeButton(game.m_GamePage, "size1", 20, atlas), SizeButton(game.m_GamePage, "size2", 40, atlas) };
            GameObject message = Child(game.m_GamePage, "Message");
            page.m_Message = message.AddComponent<UILabel>();
            page.m_MessagePosition = message.AddComponent<TweenPosition>();
            // A 0.1 s tween keeps the message slide well inside the tests' waits.
            page.m_MessagePosition.duration = 0.1f;
            root.SetActive(true);
            // One frame lets the game's start-up run; then up to 3000 is allowed for its entry
            // body to arrive.
            Player.Frame(0.03f);
            Assert.True(RunUntil(delegate { return Sent(0, 101, 19); }, 3000));

            return page;
        }

        [Fact]
        public void ScratchAndExchange_CursorClearsOnlyItsCell_ExchangeShowsPrizeThenRestores()
        {
            GamePageMgr page = Enter();
            Game19.Game19 game = page.m_Game19;
            GameObject exchange = page.m_ExchangeBtn.gameObject;

            // login ok, then a fruit card: cell 0 hides 500, cell 1 hides 100
            m_Server.Send(5000, new byte[] { 19, 101, 1 });
            // The bytes 0,0,1,244 read big-endian as 500 (1·256 + 244), the value cell 0's prize
            // label must show.
            m_Server.Send(5000, new byte[] { 19, 1, 0, 0, 0, 1, 244, 0, 0, 0, 0, 100, 0 });
            Assert.True(RunUntil(delegate { return game.m_GamePage.activeSelf && page.m_FruitGame.activeSelf; }, 3000));
            Assert.False(game.m_MainPage.activeSelf);
            Assert.Equal("500", page.m_AllFruitItem[0].m_Prize.text);

            // the pointer over the middle of cell 0 with the small coin: cell 0 clears there, cell 1 stays covered
            Input.mousePosition = new Vector3(Screen.width * 0.5f + 20, Screen.height * 0.5f - 20, 0);
            // Two frames let the new pointer position take effect before any pixel is read.
            Player.Frame(0.03f);
            Player.Frame(0.03f);
            Assert.Equal("size12", page.m_AllSizeBtn[0].spriteName);
            // Pixel (20, 20) lies under the pointer and is cleared; the corner (2, 2) of the same
            // cell and the middle of cell 1, 100 units away, keep alpha 1.
            Assert.Equal(0f, Alpha(page.m_AllFruitItem[0], 20, 20));
            Assert.Equal(1f, Alpha(page.m_AllFruitItem[0], 2, 2));
            Assert.Equal(1f, Alpha(page.m_AllFruitItem[1], 20, 20));

            // exchange: the rasp plays, then {19,2,type 0} is sent
            UICamera.Notify(exchange, "OnClick", null);
            // The collider must already be off straight after the click, before any reply has come
            // back.
            Assert.False(exchange.GetComponent<BoxCollider>().enabled);
            Assert.True(RunUntil(delegate { return Sent(19, 2, 0); }, 3000));

            // the prize 500: every cell is scratched and the message shows it, for 3 s
            m_Server.Send(5000, new byte[] { 19, 2, 0, 0, 1, 244, 0 });
            // The reply's 1,244 pair is again 500; once the message shows it, cell 1, which the
            // pointer never touched, must be cleared as well.
            Assert.True(RunUntil(delegate { return page.m_Message.text.Contains("500"); }, 3000));
            Assert.Equal(0f, Alpha(page.m_AllFruitItem[1], 20, 20));
            // Within 5000 the main page is back, the message is empty, cell 0's layer is opaque
            // again and the exchange collider is re-enabled.
            Assert.True(RunUntil(delegate { return game.m_MainPage.activeSelf; }, 5000));
            Assert.Equal(string.Empty, page.m_Message.text);
            Assert.Equal(1f, Alpha(page.m_AllFruitItem[0], 20, 20));
            Assert.True(exchange.GetComponent<BoxCollider>().enabled);
        }
        [Fact]
        public void WuKongCard_LuckyNumbersInCellZero_EveryPlayerCellShown()
        {
            GamePageMgr page = Enter();
            m_Server.Send(5000, new byte[] { 19, 101, 1 });
            // lucky numbers 7 and 9, then three player cells (number, prize)
            m_Server.Send(5000, new byte[] { 19, 1, 1, 7, 9, 3, 0, 0, 0, 50, 7, 0, 0, 1, 44, 5, 0, 0, 0, 10 });
            Assert.True(RunUntil(delegate { return page.m_WuKongGame.activeSelf && page.m_Game19.m_GamePage.activeSelf; }, 3000));
            Assert.False(page.m_FruitGame.activeSelf);
            // Cell 0 takes the two lucky numbers in its number and prize labels; cells 1 to 3 take
            // the player cells in packet order.
            Assert.Equal("7", page.m_AllWuKongItem[0].m_Number.text);
            Assert.Equal("9", page.m_AllWuKongItem[0].m_Prize.text);
            Assert.Equal(new[] { "3", "7", "5" }, new[] { page.m_AllWuKongItem[1].m_Number.text, page.m_AllWuKongItem[2].m_Number.text, page.m_AllWuKongItem[3].m_Number.text });
            Assert.Equal("300", page.m_AllWuKongItem[2].m_Prize.text);
        }
    }
}
