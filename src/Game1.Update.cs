/*
 * Advances the whole game by one frame, using the integer field state to decide which screen runs.
 * The screens are: saving and restoring a drawn level (13, 14); a purchase prompt while buypls is
 * set; the title (-1); the menus (0); play (1); pause (2); confirmation dialogs (3); round over
 * (4); the after-level screens (5 to 8); and the level editor (10, 11). Each frame, the pads
 * chosen at start (pad, pad2) are copied into players[0] and players[1], and the pressed flags
 * latch buttons so a held button acts only once. During play the frame moves the cars, fires and
 * bounces bullets, advances and clears the enemy grid, and runs the power-ups. Every frame ends by
 * setting or stopping rumble, then updating the audio engine and the base game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace ValvaRio
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The XNA loop calls this once per frame. The state blocks below are separate if
        /// statements tested in order rather than one switch, so a block that changes state lets a
        /// later block in the same frame run with the new value. Every block reads and writes
        /// fields shared across this partial class, so the order of the blocks matters.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
           
            // Waits for saveTimer to count one second of game time, then saves the drawn level.
            // saveTimer is not reset here, so if it is already 1 or more when state 13 begins, the
            // save happens on the first frame.
            if (state == 13)
            {
                
                if (saveTimer < 1)
                {
                    // Adds the real frame time, so the delay is one second at any frame rate; at
                    // 60 frames per second that is about 60 frames.
                    saveTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    // 3686400 is 1280 × 720 × 4, one four-byte colour per pixel of the 1280×720
                    // canvas texture, so the buffer is exactly the size of the texture's pixel
                    // data.
                    customLevel1.bgCol = new byte[3686400];
                    // Copies the canvas pixels into the level object, so they are in bgCol when
                    // SaveData is called with the storage device.
                    customLevTex.GetData<byte>(customLevel1.bgCol);
                    customLevel1.SaveData(Device);
                    // Passes false, as the other returns to the menus in this method do; leaving
                    // state 13 depends on this call, since state is not changed here.
                    StartGame(pad, false);
                }
            }
            else if (state == 14)
            {
                // Rebuilds the 1280×720 canvas texture from the pixel buffer held by the level
                // object. That buffer must already hold the full 1280×720 image, because SetData
                // takes the whole array.
                customLevTex = new Texture2D(base.GraphicsDevice, 1280, 720);
                customLevTex.SetData<byte>(customLevel1.bgCol);
                // Swaps the 3.6 MB buffer for a one-byte array, so the level object stops holding
                // its own copy of the pixels once the texture holds them.
                customLevel1.bgCol = new byte[1];
                // State 14 lasts exactly one frame and then drops to the main menu.
                state = 0;
            }
            else
            {
                // The purchase prompt replaces every other screen while buypls is set. A on any
                // pad tries the marketplace for that pad, and B on any pad quits.
                if (buypls == true) {
                    // pressedA clears only when A is up on all four pads. The A press that opened
                    // this prompt therefore cannot buy straight away: the player has to let go and
                    // press again.
                    if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released &&
                       GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Released &&
                       GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Released &&
                       GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Released){
                        pressedA = false;
                    }

                    if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && pressedA == false){
                        // If ShowMarketplace succeeds, the prompt closes, the title music restarts
                        // and the game goes back to the title (state -1). If it throws, the catch
                        // opens an error box and buypls stays set, so the prompt remains on
                        // screen.
                        try{
                        Guide.ShowMarketplace(PlayerIndex.One);
                        buypls = false;
                            MediaPlayer.Stop();
                        MediaPlayer.Play(GSTQ);
                        state = -1;
                        }
                        catch{
                            // The box has one button; noPurchase is the callback that receives the
                            // result when the box closes.
                            string[] buttons = { "OK" };
                            Guide.BeginShowMessageBox(PlayerIndex.One, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                        }
                    }
                    // Pads two, three and four repeat the handling of pad one. Each pad is tested
                    // separately, so the Guide calls are made for the pad that actually pressed A.
                    if(GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed && pressedA == false){
                        try{
                            Guide.ShowMarketplace(PlayerIndex.Two);
                            buypls = false;
                        MediaPlayer.Stop();
                            MediaPlayer.Play(GSTQ);
                            state = -1;
                        }
                        catch{
                            string[] buttons = { "OK" };
                            Guide.BeginShowMessageBox(PlayerIndex.Two, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                        }
                    }
                    if(GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed && pressedA == false){
                        try{
                        Guide.ShowMarketplace(PlayerIndex.Three);
                        buypls = false;
                        MediaPlayer.Stop();
                        MediaPlayer.Play(GSTQ);
                        state = -1;
                        }
                        catch{
                            string[] buttons = { "OK" };
                            Guide.BeginShowMessageBox(PlayerIndex.Three, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                        }
                    }
                    if(GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed && pressedA == false){
                        try{
                            Guide.ShowMarketplace(PlayerIndex.Four);
                            buypls = false;
                        MediaPlayer.Stop();
                            MediaPlayer.Play(GSTQ);
                            state = -1;
                        }
                        catch{
                            string[] buttons = { "OK" };
                            Guide.BeginShowMessageBox(PlayerIndex.Four, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                        }
                    }
                    // Unlike A, B needs no latch here: any B held on any pad quits at once.
                    if(GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed ||
                       GamePad.GetState(PlayerIndex.Two).Buttons.B == ButtonState.Pressed ||
                       GamePad.GetState(PlayerIndex.Three).Buttons.B == ButtonState.Pressed ||
                       GamePad.GetState(PlayerIndex.Four).Buttons.B == ButtonState.Pressed)
                    {
                        Exit();
                    }
                }
                else
                {
                    // Takes this frame's snapshot of player one's pad. Every later test of
                    // players[0].player1 in this frame reads this copy, not the live pad. When pad
                    // is 0, as the title sets it, no branch runs and the previous snapshot stays.
                    if (pad == 1) { players[0].player1 = GamePad.GetState(PlayerIndex.One); }
                    else if (pad == 2) { players[0].player1 = GamePad.GetState(PlayerIndex.Two); }
                    else if (pad == 3) { players[0].player1 = GamePad.GetState(PlayerIndex.Three); }
                    else if (pad == 4) { players[0].player1 = GamePad.GetState(PlayerIndex.Four); }

                    // Does the same for the second player. pad2 is 0 until a second pad joins
                    // during play, and players[1] is only read here once pad2 is 1 to 4.
                    if (pad2 == 1) { players[1].player1 = GamePad.GetState(PlayerIndex.One); }
                    else if (pad2 == 2) { players[1].player1 = GamePad.GetState(PlayerIndex.Two); }
                    else if (pad2 == 3) { players[1].player1 = GamePad.GetState(PlayerIndex.Three); }
                    else if (pad2 == 4) { players[1].player1 = GamePad.GetState(PlayerIndex.Four); }

                    // The stick latch clears only when player one's left stick is inside the ±0.5
                    // square and no D-pad direction is held. Example: a push to X = 0.6 sets
                    // pressedStick on the first frame, and nothing else moves until X falls back
                    // under 0.5, so each push moves a menu one step.
                    if (players[0].player1.ThumbSticks.Left.Y > -0.5 && players[0].player1.ThumbSticks.Left.Y < 0.5 && players[0].player1.ThumbSticks.Left.X > -0.5 && players[0].player1.ThumbSticks.Left.X < 0.5 && players[0].player1.DPad.Down == ButtonState.Released && players[0].player1.DPad.Up == ButtonState.Released && players[0].player1.DPad.Left == ButtonState.Released && players[0].player1.DPad.Right == ButtonState.Released)
                    {
                        pressedStick = false;
                    }
                    // The title screen listens to all four pads because no pad is bound yet. pad
                    // is reset every frame, so whichever pad presses Start becomes player one.
                    // storageSelected is also reset, so a storage device is chosen again after
                    // leaving the title.
                    if (state == -1)
                    {

                        storageSelected = false;
                        pad = 0;
                        // Back and Start latches clear only when that button is up on every pad,
                        // so a button still held from the previous screen does nothing here.
                        if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Released)
                        {
                            pressedBack = false;
                        }
                        if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Released && GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Released && GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Released && GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Released)
                        {
                            pressedStart = false;
                        }
                        // Back on any pad: in trial mode it stops the music and opens the purchase
                        // prompt; in the full game it quits.
                        if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed && pressedBack == false)
                        {
                            if (Guide.IsTrialMode)
                            {
                                MediaPlayer.Stop();
                                buypls = true;
                            }
                            else {
                            Exit();
                        }
                        }
                        if (GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed && pressedBack == false)
                        {
                            if (Guide.IsTrialMode)
                            {
                                MediaPlayer.Stop();
                                buypls = true;
                            }
                            else{
                            Exit();
                            }
                        }
                        if (GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed && pressedBack == false)
                        {
                            if (Guide.IsTrialMode)
                            {
                                MediaPlayer.Stop();
                                buypls = true;
                            }
                            else{
                            Exit();
                            }
                        }
                        if (GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed && pressedBack == false)
                        {
                            if (Guide.IsTrialMode)
                            {
                                MediaPlayer.Stop();
                                buypls = true;
                            }
                            else{
                            Exit();
                        }
                        }
                        // Start on a pad plays a chime and starts the game with that pad's number
                        // as player one. If several pads press Start in the same frame, StartGame
                        // runs once for each of them, in pad order.
                        if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed && pressedStart == false) 
                        {
                            soundBank.PlayCue("ding");
                            StartGame(1, true);
                        }
                        if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed && pressedStart == false)
                        {
                            soundBank.PlayCue("ding");
                            StartGame(2, true);
                        }
                        if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed && pressedStart == false) 
                        {
                            soundBank.PlayCue("ding");
                            StartGame(3, true);
                        }
                        if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed && pressedStart == false)
                        {
                            soundBank.PlayCue("ding");
                            StartGame(4, true);
                        }
                    }
                    else
                    {
                        // Outside the title, only player one's snapshot clears the latches. A and
                        // Start share one release test, and B and Back share another, so both
                        // buttons of a pair must be up before either can act again.
                        if (players[0].player1.Buttons.Start == ButtonState.Released && players[0].player1.Buttons.A == ButtonState.Released)
                        {
                            pressedA = false;
                            pressedStart = false;
                        }
                        if (players[0].player1.Buttons.B == ButtonState.Released && players[0].player1.Buttons.Back == ButtonState.Released)
                        {
                            pressedB = false;
                            pressedBack = false;
                        }
                    }

                    // Main menu. menuNum picks the page: 0 is the top list, 1 the level list, 2
                    // the unlocks, and 3 to 5 a set of pages walked with left and right.
                    if (state == 0)
                    {
                        // blink counts up by one per frame until it passes 5, then a value from 0
                        // to 299 is drawn. A draw below 5 restarts the count at 1, so a run of 1
                        // to 5 begins with a 5 in 300 chance each frame. A draw of exactly 5 gives
                        // a single frame at 5, and larger draws stay above 5 and are redrawn next
                        // frame.
                        if (blink > 5)
                        {
                            blink = randomize.Next(300);
                            if (blink < 5)
                            {
                                blink = 1;
                            }
                        }
                        else
                        {
                            blink++;
                        }

                        // Right moves on: the level list index goes up to 10, page 3 goes to 4 and
                        // 4 goes to 5, and the unlock index goes up to 10. Each test reads menuNum
                        // after the one before it, but the page test comes first and only ever
                        // produces 4 or 5, so one push never moves two steps.
                        if ((players[0].player1.ThumbSticks.Left.X > 0.5 || players[0].player1.DPad.Right == ButtonState.Pressed) && pressedStick == false)
                        {
                            if (menuNum == 1 && select < 10)
                            {
                                select++;
                            }
                            if (menuNum == 3 || menuNum == 4) { menuNum++; }
                            if (menuNum == 2 && unlockNum < 10) { unlockNum++; }
                            pressedStick = true;
                        }
                        // Left mirrors right: the level list index goes down to 0, pages 5 and 4
                        // go down one, and the unlock index goes down to 1.
                        if ((players[0].player1.ThumbSticks.Left.X < -0.5 || players[0].player1.DPad.Left == ButtonState.Pressed) && pressedStick == false)
                        {
                            if (menuNum == 1 && select > 0)
                            {
                                select--;
                            }
                            if (menuNum == 5 || menuNum == 4) { menuNum--; }
                            if (menuNum == 2 && unlockNum > 1) { unlockNum--; }
                            pressedStick = true;
                        }
                        // In the full game, the storage picker is requested until a device is
                        // chosen, but only while the Guide is not already showing. Exceptions from
                        // the request are swallowed, so the request is simply tried again on a
                        // later frame. StorageCompletedCallback receives the result.
                        if (storageSelected == false && Guide.IsTrialMode == false)
                        {
                            if (Guide.IsVisible == false)
                            {
                                try
                                {
                                    Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, null);
                                }
                                catch
                                { }

                            }
                        }
                        else
                        {

                            // Loads progress once per visit, because loaded latches it. Trial mode
                            // never loads. When cheat is set, loading is skipped and all 11 score
                            // slots are filled with 9999999 instead.
                            if (loaded == false && Guide.IsTrialMode == false)
                            {

                                if (cheat == false)
                                {
                                    saveData1.LoadData(Device);
                                }
                                else
                                {
                                    for (int i = 0; i < 11; i++)
                                    {
                                        saveData1.score[i] = 9999999;
                                    }
                                }
                                loaded = true;

                                // The drawn level is only looked for once the tenth level's score
                                // (slot 9) beats its bronze mark. Otherwise levelMade stays false
                                // and its menu slot shows ???.
                                if (saveData1.score[9] > levels1[9].bronze)
                                {
                                    customLevel1.LoadData(Device);
                                    // A stored level with made set becomes the name in menus[7]
                                    // and the canvas texture. Its pixel buffer must fill a
                                    // 1280×720 four-byte texture for SetData to accept it.
                                    if (customLevel1.made)
                                    {
                                        menus[7].text[1] = customLevel1.name;
                                        levelMade = true;
                                        customLevTex = new Texture2D(base.GraphicsDevice, 1280, 720);
                                        customLevTex.SetData<byte>(customLevel1.bgCol);
                                    }
                                    else
                                    {
                                        levelMade = false;
                                    }
                                }
                                else
                                {
                                    levelMade = false;
                                }
                                loadUnlocks();
                                // The level list gets twelve entries: ten level names in slots 0
                                // to 9, the drawn level in slot 10, and Back in slot 11. The array
                                // is rebuilt each time this block runs, so earlier replacements
                                // made by the loop below do not carry over.
                                menus[3].options = 12;
                                menus[3].text = new String[menus[3].options];
                                menus[3].text[0] = "Rutherfolk upon Twerp";
                                menus[3].text[1] = "Llanmochyn Valley";
                                menus[3].text[2] = "Parliament";
                                menus[3].text[3] = "Brownpool Fun Beach";
                                menus[3].text[4] = "Loch Ness";
                                menus[3].text[5] = "Another Level";
                                menus[3].text[6] = "and another one";
                                menus[3].text[7] = "something british";
                                menus[3].text[8] = "maybe scotish";
                                menus[3].text[9] = "how about a pub?";
                                menus[3].text[11] = "Back";
                                if (levelMade)
                                {
                                    menus[3].text[10] = customLevel1.name;
                                }
                                else
                                {
                                    menus[3].text[10] = "???";
                                }
                                menus[3].title = "Level    HighScore    Medals";
                                // Hides the names of levels two to ten until the level before each
                                // one has a score. For example, score[0] == 0 turns text[1] into
                                // "Level 2". The loop stops at i = 8, so text[0] (level one) and
                                // text[10] are never replaced.
                                for (int i = 0; i < 9; i++)
                                {
                                    if (saveData1.score[i] == 0)
                                    {
                                        menus[3].text[i + 1] = "Level " + (i + 2).ToString();
                                    }
                                }

                            }

                            // B or Back sets both latches together. On the top menu it goes back
                            // to the title with the title music; on any other page it returns to
                            // the top menu.
                            if ((players[0].player1.Buttons.Back == ButtonState.Pressed || players[0].player1.Buttons.B == ButtonState.Pressed) && pressedB == false && pressedBack == false)
                            {
                                pressedBack = true;
                                pressedB = true;
                                if (menuNum == 0)
                                {
                                    MediaPlayer.Stop();
                                    MediaPlayer.Play(GSTQ);
                                    state = -1;
                                }
                                else
                                {
                                    menuNum = 0;
                                }

                            }

                            // A or Start confirms. pressedA is set at once, so the same press
                            // cannot also act on the page this one opens.
                            if ((players[0].player1.Buttons.Start == ButtonState.Pressed || players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                            {
                                soundBank.PlayCue("ding");
                                pressedA = true;
                                // Level list. select 0 always plays level 1. select 1 to 9 plays
                                // level select+1 only when the level before it has a score, for
                                // example select 3 needs score[2] > 0 and starts level 4. select
                                // 10 plays the drawn level as level 11, but only when one exists.
                                if (menuNum == 1)
                                {
                                    if (select == 0)
                                    {
                                        level = 1;
                                        MediaPlayer.Stop();
                                        StartPlay();
                                    }

                                    else if (select < 10)
                                    {
                                        if (saveData1.score[select - 1] > 0)
                                        {
                                            level = select + 1;
                                            MediaPlayer.Stop();
                                            StartPlay();
                                        }
                                    }
                                    else if (levelMade)
                                    {
                                        level = 11;
                                        MediaPlayer.Stop();
                                        StartPlay();
                                    }

                                }
                                // Unlock page. Unlock n needs score[n-1] above
                                // levels1[n-1].bronze. Indices with no case here do nothing on A.
                                if (menuNum == 2)
                                {
                                    // Unlock 1 opens the level list in marathon mode with invader
                                    // off. The list title drops the Medals column, and the
                                    // selection and unlockPos restart at 0.
                                    if (unlockNum == 1 && saveData1.score[0] > levels1[0].bronze)
                                    {
                                        menus[3].title = "Level        HighScore";
                                        menuNum = 1;
                                        unlockPos = 0;
                                        select = 0;
                                        marathon = true;
                                        invader = false;
                                    }
                                    // Unlock 7 flips fastCar, which doubles how far a car moves
                                    // each frame in the play loop.
                                    if (unlockNum == 7 && saveData1.score[6] > levels1[6].bronze)
                                    {
                                        if (fastCar == false)
                                        {
                                            fastCar = true;
                                        }
                                        else if (fastCar == true)
                                        {
                                            fastCar = false;
                                        }
                                    }
                                    // Unlock 8 is marathon with invader on. In invader mode, a
                                    // bullet that hits an enemy destroys it at once instead of
                                    // marking it for matching.
                                    if (unlockNum == 8 && saveData1.score[7] > levels1[7].bronze)
                                    {
                                        menus[3].title = "Level        HighScore";
                                        select = 0;
                                        menuNum = 1;
                                        unlockPos = 0;
                                        marathon = true;
                                        invader = true;
                                    }
                                    // Unlock 9 flips film; the ending screen's B handler clears it
                                    // again.
                                    if (unlockNum == 9 && saveData1.score[8] > levels1[8].bronze)
                                    {
                                        if (film == true) { film = false; }
                                        else if (film == false) { film = true; }
                                    }
                                    // Unlock 10 opens the editor. draw1 is the five-entry undo
                                    // ring and starts with the blank canvas. The cursor
                                    // (players[0]) is centred at 640,360, and the base level's
                                    // backgrounds are loaded. If a saved level exists, levChose is
                                    // false and the editor first asks whether to start new or edit
                                    // it; otherwise drawing starts directly.
                                    if (unlockNum == 10 && saveData1.score[9] > levels1[9].bronze)
                                    {
                                        draw1 = new Texture2D[5];
                                        draw1[0] = Content.Load<Texture2D>("Textures\\blankLevel");
                                        undo = 1;
                                        undone = 1;
                                        undone = 0;
                                        shapeScale = 0.1f;
                                        drawCol = Color.Black;
                                        players[0].posX = 640;
                                        players[0].posY = 360;
                                        // Texture folders count from 1, so baseLevel 0 reads
                                        // Level1. back2 is loaded only for levels flagged with a
                                        // second background.
                                        back = Content.Load<Texture2D>("Textures\\Level" + (customLevel1.baseLevel+1) + "\\back");
                                        if (levels1[customLevel1.baseLevel].back2 == true)
                                        {
                                            back2 = Content.Load<Texture2D>("Textures\\Level" + (customLevel1.baseLevel+1) + "\\back2");
                                        }
                                        numDrawn = 0;
                                        drawing1 = new Shapes[0];
                                        if (levelMade == true)
                                        {
                                            levChose = false;
                                        }
                                        else
                                        {
                                            levChose = true;
                                        }
                                        MediaPlayer.Stop();
                                        state = 10;
                                    }
                                }
                                // Top menu actions, by select: 0 plays (level 1 straight away in
                                // trial mode, the level list otherwise); 1 opens unlocks; 2 opens
                                // page 3; 3 asks to quit; 4 opens the marketplace for player one's
                                // pad.
                                if (menuNum == 0)
                                {
                                    if (select == 0)
                                    {
                                        if (Guide.IsTrialMode)
                                        {
                                            level = 1;
                                            StartPlay();
                                            marathon = false;
                                            invader = false;
                                        }
                                        else
                                        {
                                            // Switching to the level list also restores the Medals
                                            // column, which the marathon unlocks remove from the
                                            // title.
                                            menus[3].title = "Level        HighScore     Medals";
                                            loadUnlocks();

                                            menuNum = 1;
                                            marathon = false;
                                            invader = false;
                                        }
                                    }
                                    else if (select == 1)
                                    {
                                        loadUnlocks();
                                        menuNum = 2;
                                    }
                                    else if (select == 2)
                                    {
                                        menuNum = 3;
                                    }
                                    else if (select == 3)
                                    {
                                        // The quit confirmation opens with select 1 highlighted.
                                        // In confirmOpt 0, select 1 is the choice that stays in
                                        // the game, so a stray A press does not quit.
                                        state = 3;
                                        select = 1;
                                        confirmOpt = 0;
                                    }
                                    else if (select == 4)
                                    {
                                        // The marketplace is shown for the pad bound as player
                                        // one. On success, the game goes back to the title music
                                        // and screen; on an exception, an error box is shown with
                                        // noPurchase as its callback.
                                        if (pad == 1)
                                        {
                                            try
                                            {
                                                Guide.ShowMarketplace(PlayerIndex.One);
                                                MediaPlayer.Stop();
                                                MediaPlayer.Play(GSTQ);
                                                state = -1;
                                            }
                                            catch
                                            {
                                                string[] buttons = { "OK" };
                                                Guide.BeginShowMessageBox(PlayerIndex.One, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                                            }
                                        }
                                        else if (pad == 2)
                                        {
                                            try
                                            {
                                                Guide.ShowMarketplace(PlayerIndex.Two);
                                                MediaPlayer.Stop();
                                                MediaPlayer.Play(GSTQ);
                                                state = -1;
                                            }
                                            catch
                                            {
                                                string[] buttons = { "OK" };
                                                Guide.BeginShowMessageBox(PlayerIndex.Two, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                                            }
                                        }
                                        else if (pad == 3)
                                        {
                                            try
                                            {
                                                Guide.ShowMarketplace(PlayerIndex.Three);
                                                MediaPlayer.Stop();
                                                MediaPlayer.Play(GSTQ);
                                                state = -1;
                                            }
                                            catch
                                            {
                                                string[] buttons = { "OK" };
                                                Guide.BeginShowMessageBox(PlayerIndex.Three, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                                            }
                                        }
                                        else if (pad == 4)
                                        {
                                            try
                                            {
                                                Guide.ShowMarketplace(PlayerIndex.Four);
                                                MediaPlayer.Stop();
                                                MediaPlayer.Play(GSTQ);
                                                state = -1;
                                            }
                                            catch
                                            {
                                                string[] buttons = { "OK" };
                                                Guide.BeginShowMessageBox(PlayerIndex.Four, " ", "Please use an Xbox Live enabled Gamertag to purchase content", buttons, 0, MessageBoxIcon.Error, new AsyncCallback(noPurchase), null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Pause menu, by select: 0 resumes; 1 and 2 open confirmations 1 and 2; 3
                    // toggles music. Resuming puts the engine category back to 0.5 and music to
                    // full, undoing the mute applied when pausing, and sets b_avRT back to true.
                    if (state == 2)
                    {
                        if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                        {
                            soundBank.PlayCue("ding");
                            pressedA = true;
                            if (select == 0)
                            {
                                engCat.SetVolume(0.5f);
                                musixCat.SetVolume(1f);
                                b_avRT = true;
                                state = 1;
                            }
                            if (select == 1)
                            {
                                state = 3;
                                select = 1;
                                confirmOpt = 1;
                            }
                            if (select == 2)
                            {
                                state = 3;
                                select = 1;
                                confirmOpt = 2;
                            }
                            // The music choice is stored in saveData1.music, so it is written with
                            // the next save. The player is paused or resumed to match at once.
                            if (select == 3)
                            {
                                if (saveData1.music == true)
                                {
                                    saveData1.music = false;
                                    musix.Pause();
                                }
                                else
                                {
                                    saveData1.music = true;
                                    musix.Resume();
                                }
                            }
                        }
                        // On the music row, pushing left or right also toggles music, using the
                        // stick latch so each push toggles only once.
                        if (select == 3 && pressedStick == false)
                        {
                            if (players[0].player1.ThumbSticks.Left.X > 0.5 || players[0].player1.ThumbSticks.Left.X < -0.5 || players[0].player1.DPad.Left == ButtonState.Pressed || players[0].player1.DPad.Right == ButtonState.Pressed)
                            {
                                pressedStick = true;
                                if (saveData1.music == true)
                                {
                                    saveData1.music = false;
                                    musix.Pause();
                                }
                                else
                                {
                                    saveData1.music = true;
                                    musix.Resume();
                                }
                            }
                        }
                        // Start resumes from any row, using its own latch so the Start press that
                        // paused cannot resume in the same press.
                        if (players[0].player1.Buttons.Start == ButtonState.Pressed && pressedStart == false)
                        {
                            pressedStart = true;
                            engCat.SetVolume(0.5f);
                            musixCat.SetVolume(1f);
                            b_avRT = true;
                            state = 1;
                        }
                    }
                    // Confirmation dialogs; confirmOpt says which question is being asked. In
                    // every dialog select 0 is yes, and select 1 (or 2 in dialog 4) goes back to
                    // where the dialog came from.
                    if (state == 3)
                    {
                        // Dialog 0, quit: yes quits the full game or opens the purchase prompt in
                        // trial mode; no goes back to the menus with the top page selected.
                        if (confirmOpt == 0)
                        {
                            if ((players[0].player1.Buttons.Start == ButtonState.Pressed || players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                            {
                                soundBank.PlayCue("ding");
                                pressedA = true;
                                if (select == 0)
                                {
                                    if (Guide.IsTrialMode)
                                    {
                                        MediaPlayer.Stop();
                                        buypls = true;
                                    }
                                    else
                                    {
                                        Exit();
                                    }
                                }
                                else if (select == 1)
                                {
                                    StartGame(pad, false);
                                    menuNum = 0;
                                }
                            }
                        }
                        // Dialog 1, from pause: yes restarts the level with StartPlay; no returns
                        // to the pause menu.
                        if (confirmOpt == 1)
                        {
                            if ((players[0].player1.Buttons.Start == ButtonState.Pressed || players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                            {
                                soundBank.PlayCue("ding");
                                pressedA = true;
                                if (select == 0)
                                {
                                    StartPlay();
                                }
                                else if (select == 1)
                                {
                                    state = 2;
                                }
                            }

                        }
                        // Dialog 2, from pause: yes saves progress (never with cheat or in trial
                        // mode, so cheated scores are never stored), restores the sound levels
                        // changed by pausing, and goes back to the menus.
                        if (confirmOpt == 2)
                        {
                            if ((players[0].player1.Buttons.Start == ButtonState.Pressed || players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                            {
                                soundBank.PlayCue("ding");
                                pressedA = true;
                                if (select == 0)
                                {
                                    if (cheat == false && Guide.IsTrialMode == false)
                                    {
                                        saveData1.SaveData(Device);
                                    }
                                    engCat.SetVolume(0.5f);
                                    musixCat.SetVolume(1f);
                                    StartGame(pad, false);
                                    menuNum = 0;
                                }
                                else if (select == 1)
                                {
                                    state = 2;
                                }
                            }
                        }
                        // Dialog 3, from the editor menu: yes starts a new empty level. A fresh
                        // customLevel is created, the first undo entry is set to the blank canvas,
                        // the counters and shape list are reset, and drawing begins. No goes back
                        // to the editor menu.
                        if (confirmOpt == 3)
                        {
                            if ((players[0].player1.Buttons.Start == ButtonState.Pressed || players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                            {
                                soundBank.PlayCue("ding");
                                pressedA = true;
                                if (select == 0)
                                {
                                    customLevel1 = new customLevel();
                                    draw1[0] = Content.Load<Texture2D>("Textures\\blankLevel");
                                    undo = 1;
                                    undone = 1;
                                    undone = 0;
                                    numDrawn = 0;
                                    drawing1 = new Shapes[0];
                                    state = 10;
                                    menuNum = 0;
                                }
                                else if (select == 1)
                                {
                                    state = 11;
                                }
                            }
                        }
                        // Dialog 4, from the editor menu, by select: 0 asks for the level name, 1
                        // leaves the editor, 2 goes back to the editor menu.
                        if (confirmOpt == 4)
                        {
                            if ((players[0].player1.Buttons.Start == ButtonState.Pressed || players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                            {
                                soundBank.PlayCue("ding");
                                pressedA = true;
                                if (select == 0)
                                {
                                    // The keyboard opens on player one's pad with the current name
                                    // as its default text. The call does not wait: result holds
                                    // the pending operation and OnShowKeyboardInputSubmit runs
                                    // when the player finishes.
                                    if (pad == 1)
                                    {
                                        result = Guide.BeginShowKeyboardInput(PlayerIndex.One, "Name", "Please enter a name for your level", customLevel1.name, new AsyncCallback(OnShowKeyboardInputSubmit), null);
                                    }
                                    else if (pad == 2)
                                    {
                                        result = Guide.BeginShowKeyboardInput(PlayerIndex.Two, "Name", "Please enter a name for your level", customLevel1.name, new AsyncCallback(OnShowKeyboardInputSubmit), null);
                                    }
                                    else if (pad == 3)
                                    {
                                        result = Guide.BeginShowKeyboardInput(PlayerIndex.Three, "Name", "Please enter a name for your level", customLevel1.name, new AsyncCallback(OnShowKeyboardInputSubmit), null);
                                    }
                                    else if (pad == 4)
                                    {
                                        result = Guide.BeginShowKeyboardInput(PlayerIndex.Four, "Name", "Please enter a name for your level", customLevel1.name, new AsyncCallback(OnShowKeyboardInputSubmit), null);
                                    }

                                }
                                else if (select == 1)
                                {
                                    StartGame(pad, false);
                                    menuNum = 0;
                                }
                                else if (select == 2)
                                {
                                    state = 11;
                                }
                            }
                        }
                    }

                    // Shared up and down navigation for every list screen, and for the editor's
                    // first question. Down adds one to select and up subtracts one, with no limits
                    // applied here.
                    if (state == 0 || state == 2 || state == 3 || state == 4 || state == 11 || (state == 10 && levChose == false))
                    {
                        if ((players[0].player1.ThumbSticks.Left.Y < -0.5 || players[0].player1.DPad.Down == ButtonState.Pressed) && pressedStick == false)
                        {
                            pressedStick = true;
                            select++;
                        }
                        else if ((players[0].player1.ThumbSticks.Left.Y > 0.5 || players[0].player1.DPad.Up == ButtonState.Pressed) && pressedStick == false)
                        {
                            pressedStick = true;
                            select--;
                            // Moving up onto slot 10 with no drawn level skips straight to 9, so
                            // the ??? entry in the level list is passed over.
                            if (select == 10 && levelMade == false)
                            {
                                select--;
                            }
                        }
                    }
                    // Play. Everything down to the guide lines runs for each frame of a level.
                    if (state == 1)
                    {
                        // gameTimer is the level's play time; at the end it is compared with the
                        // level's TT value to give a time bonus.
                        gameTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // While nobody has joined, Start on any pad other than player one's binds
                        // that pad as pad2. players is replaced with the array addPlayer returns.
                        if (pad2 == 0)
                        {
                            if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed && pad != 1)
                            {
                                pad2 = 1;
                                players = addPlayer();
                            }
                            if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed && pad != 2)
                            {
                                pad2 = 2;
                                players = addPlayer();
                            }
                            if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed && pad != 3)
                            {
                                pad2 = 3;
                                players = addPlayer();
                            }
                            if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed && pad != 4)
                            {
                                pad2 = 4;
                                players = addPlayer();
                            }
                        }
                        // Start pauses: the engine is muted, music drops to half, and b_avRT is
                        // set false until play resumes.
                        if (players[0].player1.Buttons.Start == ButtonState.Pressed && pressedStart == false)
                        {
                            pressedStart = true;
                            b_avRT = false;
                            state = 2;
                            engCat.SetVolume(0.0f);
                            musixCat.SetVolume(0.5f);
                        }
                        if (players[0].player1.Buttons.Y == ButtonState.Released)
                        {
                            pressedY = false;
                        }

                        // peak == 0 marks a level that has not measured its terrain yet. A probe
                        // covering the screen inside a 50-pixel margin runs once, and peak is
                        // derived from the leftDist it reports and the viewport width. A result of
                        // 0 becomes 1, so this block runs only once per level. After that, peak is
                        // the height threshold: terrain probes below only run for objects lower on
                        // screen than peak.
                        if (peak == 0)
                        {
                            colbox = new Rectangle(50, 50, base.GraphicsDevice.Viewport.Width - 100, base.GraphicsDevice.Viewport.Height - 50);
                            CreateCollisionTexture(0, false);
                            peak = leftDist / base.GraphicsDevice.Viewport.Width - 100.0f;
                            if (peak == 0)
                            {
                                peak = 1;
                            }
                        }
                        // Each player is handled in turn, using its own pad snapshot. maxSpeed,
                        // collided and the distance fields are shared, so each player's pass
                        // overwrites what the previous one left.
                        for (int i = 0; i < numPlayers; i++)
                        {
                            if (players[i].onGround == true)
                            {
                                // On the ground, top speed depends on slope. leftDist and
                                // rightDist hold the depths measured last by the probes 50 px
                                // either side of the car. Pushing toward the deeper side
                                // (downhill) allows 15, pushing toward the shallower side (uphill)
                                // allows 7, and level ground or a centred stick allows 10.
                                if ((players[i].player1.ThumbSticks.Left.X < 0 && leftDist > rightDist) || (players[i].player1.ThumbSticks.Left.X > 0 && leftDist < rightDist))
                                {
                                    maxSpeed = 15F;
                                }
                                else if ((players[i].player1.ThumbSticks.Left.X < 0 && leftDist < rightDist) || (players[i].player1.ThumbSticks.Left.X > 0 && leftDist > rightDist))
                                {
                                    maxSpeed = 7F;
                                }
                                else
                                {
                                    maxSpeed = 10F;
                                }

                                // When the stick points against the current motion, speed moves
                                // toward stick × maxSpeed by 0.4 per frame and snaps once it is
                                // within 0.4. Example: speedX 5, stick -1, maxSpeed 10 gives a
                                // target of -10, so speed runs 4.6, 4.2 and so on until it is
                                // within 0.4 of -10.
                                if ((players[i].speedX < 0 && players[i].player1.ThumbSticks.Left.X > 0) || (players[i].speedX > 0 && players[i].player1.ThumbSticks.Left.X < 0))
                                {
                                    if (players[i].speedX < players[i].player1.ThumbSticks.Left.X * maxSpeed - 0.4)
                                    {
                                        players[i].speedX = players[i].speedX + 0.4F;
                                    }
                                    else if (players[i].speedX > players[i].player1.ThumbSticks.Left.X * maxSpeed + 0.4)
                                    {
                                        players[i].speedX = players[i].speedX - 0.4F;
                                    }
                                    else
                                    {
                                        players[i].speedX = players[i].player1.ThumbSticks.Left.X * maxSpeed;
                                    }
                                }
                                else
                                {
                                    // When pushing the same way, or from a standstill, speed moves
                                    // toward the target by 0.2 per frame, half the braking rate.
                                    if (players[i].player1.ThumbSticks.Left.X != 0)
                                    {
                                        if (players[i].speedX < players[i].player1.ThumbSticks.Left.X * maxSpeed - 0.2)
                                        {
                                            players[i].speedX = players[i].speedX + 0.2F;
                                        }
                                        else if (players[i].speedX > players[i].player1.ThumbSticks.Left.X * maxSpeed + 0.2)
                                        {
                                            players[i].speedX = players[i].speedX - 0.2F;
                                        }
                                        else
                                        {
                                            players[i].speedX = players[i].player1.ThumbSticks.Left.X * maxSpeed;
                                        }
                                    }
                                    else
                                    {
                                        // With the stick exactly centred, friction takes 0.5 per
                                        // frame off the speed until it is within 0.5 of zero, then
                                        // sets it to 0. Example: 1.3 becomes 0.8, then 0.3, then
                                        // 0.
                                        if (players[i].speedX < -0.5)
                                        {
                                            players[i].speedX = players[i].speedX + 0.5F;
                                        }
                                        else if (players[i].speedX > 0.5)
                                        {
                                            players[i].speedX = players[i].speedX - 0.5F;
                                        }
                                        else
                                        {
                                            players[i].speedX = 0;
                                        }
                                    }
                                }

                            }
                            else
                            {

                                // In the air, top speed is 7, turning round uses 0.2 per frame and
                                // pushing the same way only 0.05. With no stick input the speed is
                                // kept, so there is no air drag.
                                maxSpeed = 7F;

                                if ((players[i].speedX < 0 && players[i].player1.ThumbSticks.Left.X > 0) || (players[i].speedX > 0 && players[i].player1.ThumbSticks.Left.X < 0))
                                {
                                    if (players[i].speedX < players[i].player1.ThumbSticks.Left.X * maxSpeed - 0.2)
                                    {
                                        players[i].speedX = players[i].speedX + 0.2F;
                                    }
                                    else if (players[i].speedX > players[i].player1.ThumbSticks.Left.X * maxSpeed + 0.2)
                                    {
                                        players[i].speedX = players[i].speedX - 0.2F;
                                    }
                                    else
                                    {
                                        players[i].speedX = players[i].player1.ThumbSticks.Left.X * maxSpeed;
                                    }
                                }
                                else
                                {
                                    if (players[i].player1.ThumbSticks.Left.X != 0)
                                    {
                                        if (players[i].speedX < players[i].player1.ThumbSticks.Left.X * maxSpeed - 0.05)
                                        {
                                            players[i].speedX = players[i].speedX + 0.05F;
                                        }
                                        else if (players[i].speedX > players[i].player1.ThumbSticks.Left.X * maxSpeed + 0.05)
                                        {
                                            players[i].speedX = players[i].speedX - 0.05F;
                                        }
                                        else
                                        {
                                            players[i].speedX = players[i].player1.ThumbSticks.Left.X * maxSpeed;
                                        }
                                    }
                                }
                            }

                            // collided is cleared before the side probe, because
                            // CreateCollisionTexture is what raises it.
                            collided = false;

                            // The side probe is a 5×4 box placed just beyond the car's edge in the
                            // direction of travel: half of av.Width out from the centre, plus this
                            // frame's speed. It runs only when the car is below peak.
                            if (players[i].speedX < 0)
                            {
                                if (players[i].posY > peak)
                                {
                                    colbox = new Rectangle((int)(players[i].posX - (av.Width / 2) + players[i].speedX - 5), (int)(players[i].posY) - 2, 5, 4);
                                    CreateCollisionTexture(0, false);
                                }

                            }
                            else if (players[i].speedX > 0)
                            {
                                if (players[i].posY > peak)
                                {
                                    colbox = new Rectangle((int)(players[i].posX + (av.Width / 2) + players[i].speedX), (int)(players[i].posY) - 2, 5, 4);
                                    CreateCollisionTexture(0, false);
                                }
                            }

                            // A wall hit faster than 1 px per frame bounces back at a fifth of the
                            // speed, so 6 becomes -1.2. Slower hits stop the car. collided is
                            // cleared again so the ground probe below starts fresh.
                            if (collided)
                            {
                                if (players[i].speedX > 1 || players[i].speedX < -1)
                                {
                                    players[i].speedX = players[i].speedX * -0.2F;
                                }
                                else
                                {
                                    players[i].speedX = 0;
                                }
                                collided = false;
                            }
                            // Engine sound follows player one only, as a percentage of the current
                            // maxSpeed; for example speedX -7.5 with maxSpeed 15 gives 50. Both
                            // values are shared, so in player two's pass the ratio uses player
                            // two's maxSpeed.
                            if (players[0].speedX > 0)
                            {
                                EngineSpeed = players[0].speedX / maxSpeed * 100F;
                            }
                            else if (players[0].speedX < 0)
                            {
                                EngineSpeed = -players[0].speedX / maxSpeed * 100F;
                            }
                            else
                            {
                                EngineSpeed = 0;
                            }

                            engineSound.SetVariable("EngineSpeed", EngineSpeed);
                            // Above 50% the engine category volume follows EngineSpeed / 100.
                            // Below that it keeps whatever volume it was last given.
                            if (EngineSpeed > 50)
                            {
                                engCat.SetVolume(EngineSpeed / 100);
                            }
                            // A car that has not been hit moves along its tilt on the ground (cos
                            // and sin of rot times speedX), and by speedX and speedY in the air.
                            // GMT halves each step and fastCar doubles it, so with both set the
                            // car moves at normal speed.
                            if (players[i].playerHit == 0)
                            {
                                if (fastCar == false)
                                {
                                    if (GMT == false)
                                    {
                                        if (players[i].onGround == true)
                                        {
                                            players[i].posX = players[i].posX + (float)(Math.Cos(players[i].rot) * players[i].speedX);
                                            players[i].posY = players[i].posY + (float)(Math.Sin(players[i].rot) * players[i].speedX);
                                        }
                                        else
                                        {
                                            players[i].posX = players[i].posX + players[i].speedX;
                                            players[i].posY = players[i].posY + players[i].speedY;
                                        }
                                    }
                                    else
                                    {
                                        if (players[i].onGround == true)
                                        {
                                            players[i].posX = players[i].posX + (float)(Math.Cos(players[i].rot) * players[i].speedX) / 2;
                                            players[i].posY = players[i].posY + (float)(Math.Sin(players[i].rot) * players[i].speedX) / 2;
                                        }
                                        else
                                        {
                                            players[i].posX = players[i].posX + players[i].speedX / 2;
                                            players[i].posY = players[i].posY + players[i].speedY / 2;
                                        }
                                    }
                                }
                                else
                                {
                                    if (GMT == false)
                                    {
                                        if (players[i].onGround == true)
                                        {
                                            players[i].posX = players[i].posX + (float)(Math.Cos(players[i].rot) * players[i].speedX) * 2;
                                            players[i].posY = players[i].posY + (float)(Math.Sin(players[i].rot) * players[i].speedX) * 2;
                                        }
                                        else
                                        {
                                            players[i].posX = players[i].posX + players[i].speedX * 2;
                                            players[i].posY = players[i].posY + players[i].speedY * 2;
                                        }
                                    }
                                    else
                                    {
                                        if (players[i].onGround == true)
                                        {
                                            players[i].posX = players[i].posX + (float)(Math.Cos(players[i].rot) * players[i].speedX);
                                            players[i].posY = players[i].posY + (float)(Math.Sin(players[i].rot) * players[i].speedX);
                                        }
                                        else
                                        {
                                            players[i].posX = players[i].posX + players[i].speedX;
                                            players[i].posY = players[i].posY + players[i].speedY;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // A hit car is frozen in place, with both speeds zeroed, until
                                // playerHitTime passes 2 seconds; then playerHit goes back to 0
                                // and the car can move again.
                                players[i].speedX = 0;
                                players[i].speedY = 0;
                                players[i].playerHitTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                                if (players[i].playerHitTime > 2f)
                                {
                                    players[i].playerHit = 0;
                                    players[i].playerHitTime = 0f;
                                }
                            }
                            // A car at or above the top edge is put back to Y 1, and any upward
                            // speed is turned downward.
                            if (players[i].posY <= 0)
                            {
                                players[i].posY = 1;
                                if (players[i].speedY < 0)
                                {
                                    players[i].speedY = players[i].speedY * -1;
                                }
                            }
                            // The sides keep the car's centre at least half of av.Width inside the
                            // 1280-pixel width, reversing any speed that points out. Example:
                            // av.Width 60 keeps X between 31 and 1249.
                            if (players[i].posX <= av.Width / 2)
                            {
                                players[i].posX = (av.Width / 2) + 1;
                                if (players[i].speedX < 0)
                                {
                                    players[i].speedX = players[i].speedX * -1;
                                }
                            }
                            if (players[i].posX >= (1280 - (av.Width / 2)))
                            {
                                players[i].posX = 1280 - (av.Width / 2) - 1;
                                if (players[i].speedX > 0)
                                {
                                    players[i].speedX = players[i].speedX * -1;
                                }
                            }

                            if (players[i].posY > peak)
                            {
                                colbox = new Rectangle((int)players[i].posX - 50, (int)players[i].posY + av.Height / 2 - 10, 100, 1);
                                CreateCollisionTexture(0, false);
                            }
                            if (collided == false)
                            {
                                players[i].speedY = players[i].speedY + 0.2f;

                                players[i].onGround = false;
                            }
                            else
                            {
                                // A is released while touching ground, so the jump counter resets.
                                // A new jump can only start after the button has been let go.
                                if (players[i].player1.Buttons.A == ButtonState.Released)
                                {
                                    players[i].jump = 0;
                                }

                                // Landing faster than 2 px per frame with A up bounces the car at
                                // 35% of its speed and adds rumble; for example speedY 4 becomes
                                // -1.4. A slower landing stops the vertical motion and marks the
                                // car grounded.
                                if (players[i].speedY > 2f && players[i].player1.Buttons.A == ButtonState.Released)
                                {
                                    players[i].vibr += 0.2f;
                                    players[i].onGround = true;
                                    players[i].speedY = players[i].speedY * -0.35f;
                                }
                                else
                                {
                                    if (players[i].speedY > 0f)
                                    {
                                        players[i].speedY = 0;
                                        players[i].onGround = true;
                                    }
                                }
                                collided = false;
                            }

                            // A second line one pixel higher (-11) finds a car sunk into terrain
                            // and lifts it one pixel per frame until it is clear. Its threshold is
                            // peak - 50, so it also covers cars just above peak.
                            if (players[i].posY > peak - 50)
                            {
                                colbox = new Rectangle((int)players[i].posX - 50, (int)(players[i].posY) + av.Height / 2 - 11, 100, 1);
                                CreateCollisionTexture(0, false);
                                if (collided == true)
                                {
                                    players[i].posY--;
                                }
                                collided = false;
                            }

                            // Vertical speed is applied here to every car, grounded or not, after
                            // the collision responses above have adjusted it.
                            players[i].posY = players[i].posY + players[i].speedY;

                            // Holding A keeps adding upward speed for up to 6 frames (12 with GMT)
                            // while speedY is above -5. The push is built from 1.2 and the jump
                            // count, so how long A is held sets how high the car goes.
                            if (!GMT)
                            {
                                if (players[i].player1.Buttons.A == ButtonState.Pressed && players[i].jump < 6)
                                {
                                    if (players[i].speedY > -5f)
                                    {
                                        soundBank.PlayCue("jump");
                                        players[i].speedY = players[i].speedY - ((1 / ((players[i].jump / 7) + 1)) * 1.2f);
                                    }
                                    players[i].jump++;
                                    players[i].onGround = false;
                                }
                            }
                            else
                            {
                                if (players[i].player1.Buttons.A == ButtonState.Pressed && players[i].jump < 12)
                                {
                                    if (players[i].speedY > -5f)
                                    {
                                        soundBank.PlayCue("jump");
                                        players[i].speedY = players[i].speedY - ((1 / ((players[i].jump / 7) + 1)) * 1.2f);
                                    }
                                    players[i].jump++;
                                    players[i].onGround = false;
                                }
                            }

                            // Two vertical probes 100 px apart (X ± 50) run from 25 px above the
                            // car to the bottom of the screen and fill leftDist and rightDist,
                            // both of which start from 1. The target tilt rot2 is atan(difference
                            // / 100). Example: leftDist 30 and rightDist 80 give atan(0.5), about
                            // 0.46 rad.
                            if (players[i].posY > peak - 50)
                            {
                                leftDist = 1;
                                rightDist = 1;
                                colbox = new Rectangle((int)players[i].posX - 50, (int)players[i].posY - 25, 1, base.GraphicsDevice.Viewport.Height - (int)players[i].posY);
                                CreateCollisionTexture(0, false);
                                colbox = new Rectangle((int)players[i].posX + 50, (int)players[i].posY - 25, 1, base.GraphicsDevice.Viewport.Height - (int)players[i].posY);
                                CreateCollisionTexture(1, false);
                                if (rightDist > leftDist)
                                {
                                    players[i].rot2 = (float)Math.Atan((rightDist - leftDist) / 100);
                                }
                                else if (leftDist > rightDist)
                                {
                                    players[i].rot2 = (float)-Math.Atan((leftDist - rightDist) / 100);
                                }
                                else
                                {
                                    players[i].rot2 = 0;
                                }

                                // Near the ground, when either depth is under 100, the car turns
                                // toward rot2 by 0.1 rad per frame. Higher up it turns only 0.01
                                // per frame, so it levels out slowly in the air. It snaps to rot2
                                // once within one step.
                                if (leftDist < 100 || rightDist < 100)
                                {
                                    if (players[i].rot > players[i].rot2 + 0.1)
                                    {
                                        players[i].rot -= 0.1f;
                                    }
                                    else if (players[i].rot < players[i].rot2 - 0.1)
                                    {
                                        players[i].rot += 0.1f;
                                    }
                                    else
                                    {
                                        players[i].rot = players[i].rot2;
                                    }
                                }
                                else
                                {
                                    if (players[i].rot > players[i].rot2 + 0.01)
                                    {
                                        players[i].rot -= 0.01f;
                                    }
                                    else if (players[i].rot < players[i].rot2 - 0.01)
                                    {
                                        players[i].rot += 0.01f;
                                    }
                                    else
                                    {
                                        players[i].rot = players[i].rot2;
                                    }
                                }
                            }

                            // Each pull of the right trigger past 0.5 fires one shot, and fired
                            // latches until the trigger drops below 0.5. A hit car cannot fire.
                            // When four bullets already exist, bullets1[0] is flagged and removed
                            // through minusBullet first, so the count never goes above four. The
                            // smoke puff starts at the car, white and turned to its tilt.
                            if (players[i].player1.Triggers.Right > 0.5 && players[i].fired == false && players[i].playerHit == 0)
                            {
                                players[i].fired = true;
                                if (numBullets < 4)
                                {
                                    numBullets++;
                                }
                                else
                                {
                                    bullets1[0].hit = true;
                                    numBullets--;
                                    bullets1 = minusBullet();
                                    numBullets++;
                                }
                                bullets1 = addBullet(i);
                                soundBank.PlayCue("shoot");
                                smokePos = new Vector2(players[i].posX, players[i].posY);
                                smokeCol = Color.White;
                                smokeRot = players[i].rot;
                            }

                            // Holding Y while the grid moves sideways (enemyMovement 0 or 1)
                            // multiplies the level's enSpeed by 8, once, guarded by spedUp. The
                            // same value is divided back when the grid starts a step down, or when
                            // every player has let go of Y. enSpeed lives in the level data, so
                            // each multiply must be matched by exactly one divide.
                            if (players[i].player1.Buttons.Y == ButtonState.Pressed && spedUp == false && enemyMovement <= 1)
                            {
                                spedUp = true;
                                levels1[level - 1].enSpeed *= 8;
                            }
                            if (enemyMovement > 1)
                            {
                                if (spedUp == true)
                                {
                                    levels1[level - 1].enSpeed /= 8;

                                }
                                spedUp = false;
                            }
                            if (numPlayers > 1)
                            {
                                if (players[0].player1.Buttons.Y == ButtonState.Released && players[1].player1.Buttons.Y == ButtonState.Released && spedUp == true)
                                {
                                    spedUp = false;
                                    levels1[level - 1].enSpeed /= 8;
                                }
                            }
                            else
                            {
                                if (players[0].player1.Buttons.Y == ButtonState.Released && spedUp == true)
                                {
                                    spedUp = false;
                                    levels1[level - 1].enSpeed /= 8;
                                }
                            }
                            if (players[i].player1.Triggers.Right < 0.5)
                            {
                                players[i].fired = false;
                            }
                            // Missiles fall 3 px per frame (1.5 with GMT) until they reach Y 1000.
                            // They are moved only in player one's pass, so a second player does
                            // not double their speed; the hit test still runs for every player.
                            foreach (Missile missile2 in missile1)
                            {
                                if (missile2.pos.Y < 1000 && i == 0)
                                {
                                    if (!GMT)
                                    {
                                        missile2.pos.Y = missile2.pos.Y + 3;
                                    }
                                    else
                                    {
                                        missile2.pos.Y = missile2.pos.Y + 1.5f;
                                    }
                                }
                                bulletRect = new Rectangle((int)missile2.pos.X - 5, (int)missile2.pos.Y - 5, 10, 10);
                                enRect = new Rectangle((int)players[i].posX, (int)players[i].posY - 65, 40, 90);
                                // The car's box is 40×90 and reaches 65 px above posY. A hit
                                // counts only once at least 0.5 s has passed since the last hurt.
                                // It then costs one health and 100 points, adds rumble, knocks the
                                // car up and reverses it, and parks the missile at 1000. Setting
                                // playerHurtTime to -2 gives 2.5 s before the next hit can count.
                                if (bulletRect.Intersects(enRect))
                                {
                                    if (players[i].playerHurtTime >= 0.5)
                                    {
                                        if (armour == false)
                                        {
                                            soundBank.PlayCue("explosion");
                                            players[i].playerHurtTime = -2;
                                            missile2.pos.Y = 1000;
                                            players[i].health -= 1;
                                            // Next(1, 4) returns 1, 2 or 3, so one of the three
                                            // voice cues plays each time.
                                            soundRand = randomize.Next(1, 4);
                                            if (soundRand == 1) { soundBank.PlayCue("good grief"); }
                                            if (soundRand == 2) { soundBank.PlayCue("what the"); }
                                            if (soundRand == 3) { soundBank.PlayCue("I say"); }
                                            players[i].explo = 0.01f;
                                            players[i].vibr += 1f;
                                            score = score - 100;
                                            players[i].speedY = players[i].speedY - 2;
                                            players[i].speedX = players[i].speedX * -1;
                                        }
                                        else
                                        {
                                            missile2.pos.Y = 1000;
                                            players[i].playerHurtTime = -2;
                                        }
                                    }
                                }
                            }
                        }
                        // Bullets age, test enemies, power-ups and cars, expire after 4 s, and
                        // bounce off terrain.
                        if (numBullets > 0)
                        {
                            foreach (Bullet bullet1 in bullets1)
                            {
                                bullet1.elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                // Type -10 marks a bullet that has already hit an enemy; it no
                                // longer tests enemies.
                                if (bullet1.type != -10)
                                {
                                    bulletRect = new Rectangle((int)bullet1.pos.X - 5, (int)bullet1.pos.Y - 5, 10, 10);

                                    foreach (Enemy enem1 in enemies1)
                                    {
                                        if (enem1.type >= 0)
                                        {
                                            // Only enemies on screen (viewPos.Y ≥ 0) can be hit,
                                            // using a 25×25 box around their centre.
                                            if (enem1.viewPos.Y >= 0)
                                            {
                                                enRect = new Rectangle((int)enem1.viewPos.X - 12, (int)enem1.viewPos.Y - 12, 25, 25);

                                                if (bulletRect.Intersects(enRect))
                                                {
                                                    // In the normal mode a hit marks the enemy: a type 0
                                                    // bullet sets it to 10, which the clearing pass
                                                    // further down explodes together with its
                                                    // neighbours, and other bullets copy their own type
                                                    // onto it for matching. In invader mode a hit
                                                    // destroys the enemy at once for 250 points and
                                                    // raises the multiplier.
                                                    if (invader == false)
                                                    {
                                                        if (bullet1.type != -10)
                                                        {
                                                            soundBank.PlayCue("smash");
                                                            if (bullet1.type == 0)
                                                            {
                                                                enem1.type = 10;
                                                            }
                                                            else
                                                            {
                                                                enem1.type = bullet1.type;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        soundBank.PlayCue("explosion");
                                                        scoreMulti++;
                                                        ss1 = addScore(enem1);
                                                        score += 250;
                                                        enem1.type = -2;
                                                    }
                                                    // After an enemy hit the bullet becomes type -10
                                                    // with elapsed 5, so the 4-second check below
                                                    // removes it in this same frame. Its X speed is
                                                    // reversed and its Y speed forced upward.
                                                    bullet1.type = -10;
                                                    bullet1.elapsed = 5f;
                                                    bullet1.speed.X = bullet1.speed.X * -1;
                                                    if (bullet1.speed.Y > 0)
                                                    {
                                                        bullet1.speed.Y = bullet1.speed.Y * -1;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Shooting a power-up still on its plane (state 1) knocks it loose
                                // into state 2 and scores 3000 minus its Y, so higher targets pay
                                // more: Y 200 gives 2800. The bullet's age becomes 4.1 so it is
                                // removed this frame. The loose power-up drifts at ±5 sideways and
                                // falls at 2 unless goUp is set.
                                foreach (PowerUp pwr in powerUp1)
                                {
                                    if (pwr.state == 1)
                                    {
                                        enRect = new Rectangle((int)pwr.pos.X - 20, (int)pwr.pos.Y - 20, 40, 40);
                                        if (enRect.Intersects(bulletRect))
                                        {
                                            soundBank.PlayCue("smash");
                                            pwr.state = 2;
                                            score += 3000 - (int)pwr.pos.Y;
                                            bullet1.elapsed = 4.1f;
                                            if (pwr.goUp)
                                            {
                                                pwr.speed.Y = 0;
                                            }
                                            else
                                            {
                                                pwr.speed.Y = 2;
                                            }

                                            if (pwr.goRight)
                                            {
                                                pwr.speed.X = 5;
                                            }
                                            else
                                            {
                                                pwr.speed.X = -5;
                                            }
                                        }
                                    }
                                }
                                // A bullet younger than 0.2 s skips the car test, so it cannot hit
                                // the car that just fired it; after that it can hit any player.
                                if (bullet1.elapsed > 0.2)
                                {

                                    foreach (Player player in players)
                                    {
                                        enRect = new Rectangle((int)player.posX, (int)player.posY - 65, 40, 90);
                                        if (bulletRect.Intersects(enRect))
                                        {
                                            if (armour == false)
                                            {
                                                // Types 0 and 6 explode on a car, costing health and
                                                // score as a missile does. Types 1 to 5 freeze the
                                                // car instead, through playerHit, for the 2 seconds
                                                // counted in the movement code. Either way the
                                                // bullet's age is set past 4 so it is removed this
                                                // frame.
                                                if (bullet1.type == 0 || bullet1.type == 6)
                                                {
                                                    soundBank.PlayCue("explosion");
                                                    player.playerHurtTime = -2;
                                                    player.health -= 1;
                                                    soundRand = randomize.Next(1, 4);
                                                    if (soundRand == 1) { soundBank.PlayCue("good grief"); }
                                                    if (soundRand == 2) { soundBank.PlayCue("what the"); }
                                                    if (soundRand == 3) { soundBank.PlayCue("I say"); }
                                                    player.explo = 0.01f;
                                                    player.vibr += 1f;
                                                    score = score - 100;
                                                    player.speedX *= -1;
                                                    player.speedY = player.speedY - 2;
                                                    bullet1.elapsed = 4.1f;
                                                }
                                                else if (bullet1.type > 0 && bullet1.type < 6)
                                                {
                                                    soundRand = randomize.Next(1, 4);
                                                    if (soundRand == 1) { soundBank.PlayCue("good grief"); }
                                                    if (soundRand == 2) { soundBank.PlayCue("what the"); }
                                                    if (soundRand == 3) { soundBank.PlayCue("I say"); }
                                                    soundBank.PlayCue("smash");
                                                    player.playerHit = bullet1.type;
                                                    player.vibr += 0.5f;
                                                    bullet1.elapsed = 4.1f;
                                                    player.playerHitTime = 0;
                                                }
                                            }
                                            else
                                            {
                                                // With armour, a hit only spends the bullet; the
                                                // exploding types also restart the car's hurt timer.
                                                if (bullet1.type == 0 || bullet1.type == 6)
                                                {
                                                    player.playerHurtTime = -2;
                                                    bullet1.elapsed = 4.1f;
                                                }
                                                else
                                                {
                                                    bullet1.elapsed = 4.1f;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Bullets older than 4 s are flagged and removed through
                                // minusBullet. The foreach keeps walking the collection it started
                                // with, so the other bullets still update this frame.
                                if (bullet1.elapsed > 4)
                                {
                                    bullet1.hit = true;
                                    numBullets--;
                                    bullets1 = minusBullet();
                                }
                                // bullet1.Update is given GMT, and the bounce test below uses the
                                // position and speed it leaves.
                                bullet1.Update(GMT);
                                // Below peak, a box covering this frame's step tests for terrain.
                                // On contact, four probes from the bullet to the left, right, top
                                // and bottom edges of the 1280×720 screen fill leftDist,
                                // rightDist, topDist and bottomDist. The nearest side decides
                                // which pair of offset probes measures the surface slope.
                                if (bullet1.pos.Y + bullet1.speed.Y > peak)
                                {
                                    colbox = new Rectangle((int)bullet1.pos.X, (int)bullet1.pos.Y, (int)bullet1.speed.X, (int)bullet1.speed.Y);
                                    CreateCollisionTexture(4, false);
                                    if (collided == true)
                                    {
                                        // The speed's magnitude is saved so the bounce keeps it;
                                        // for example a speed of (3, 4) gives 5.
                                        bullet1.combinedSpeed = (float)Math.Sqrt(bullet1.speed.X * bullet1.speed.X + bullet1.speed.Y * bullet1.speed.Y);
                                        colbox = new Rectangle(0, (int)bullet1.pos.Y, (int)bullet1.pos.X, 1);
                                        CreateCollisionTexture(0, true);
                                        colbox = new Rectangle((int)bullet1.pos.X, (int)bullet1.pos.Y, 1280 - (int)bullet1.pos.X, 1);
                                        CreateCollisionTexture(1, false);
                                        colbox = new Rectangle((int)bullet1.pos.X, 0, 1, (int)bullet1.pos.Y);
                                        CreateCollisionTexture(2, true);
                                        colbox = new Rectangle((int)bullet1.pos.X, (int)bullet1.pos.Y, 1, 720 - (int)bullet1.pos.Y);
                                        CreateCollisionTexture(3, false);
                                        // Wall nearest on the left: probes 10 px above and below
                                        // the bullet give two depths 20 px apart, and the normal
                                        // is worked out from their difference. Equal depths give a
                                        // normal of π/2.
                                        if (leftDist < rightDist && leftDist < bottomDist && leftDist < topDist)
                                        {
                                            colbox = new Rectangle(0, (int)bullet1.pos.Y - 10, (int)bullet1.pos.X, 1);
                                            CreateCollisionTexture(2, true);
                                            colbox = new Rectangle(0, (int)bullet1.pos.Y + 10, (int)bullet1.pos.X, 1);
                                            CreateCollisionTexture(3, true);
                                            if (topDist > bottomDist)
                                            {
                                                surfaceNormal = (float)Math.Atan(20 / (topDist - bottomDist));
                                            }
                                            else if (bottomDist > topDist)
                                            {
                                                surfaceNormal = (float)(Math.Atan((bottomDist - topDist) / 20) + MathHelper.PiOver2);
                                            }
                                            else
                                            {
                                                surfaceNormal = MathHelper.PiOver2;
                                            }

                                        }
                                        else if (rightDist < leftDist && rightDist < bottomDist && rightDist < topDist)
                                        {
                                            colbox = new Rectangle((int)bullet1.pos.X, (int)bullet1.pos.Y - 10, 1280 - (int)bullet1.pos.X, 1);
                                            CreateCollisionTexture(2, false);
                                            colbox = new Rectangle((int)bullet1.pos.X, (int)bullet1.pos.Y + 10, 1280 - (int)bullet1.pos.X, 1);
                                            CreateCollisionTexture(3, false);
                                            if (topDist > bottomDist)
                                            {
                                                surfaceNormal = (float)(2 * Math.PI - Math.Atan(20 / (topDist - bottomDist)));
                                            }
                                            else if (bottomDist > topDist)
                                            {
                                                surfaceNormal = (float)(Math.Atan(20 / (bottomDist - topDist)) + Math.PI);
                                            }
                                            else
                                            {
                                                surfaceNormal = 4.71238898f;
                                            }
                                        }
                                        else if (topDist <= leftDist && topDist <= rightDist && topDist < bottomDist)
                                        {
                                            colbox = new Rectangle((int)bullet1.pos.X - 10, 0, 1, (int)bullet1.pos.Y);
                                            CreateCollisionTexture(0, true);
                                            colbox = new Rectangle((int)bullet1.pos.X + 10, 0, 1, (int)bullet1.pos.Y);
                                            CreateCollisionTexture(1, true);
                                            if (leftDist > rightDist)
                                            {
                                                surfaceNormal = (float)(Math.PI + Math.Atan((leftDist - rightDist) / 20));
                                            }
                                            else if (rightDist > leftDist)
                                            {
                                                surfaceNormal = (float)(Math.PI - Math.Atan((rightDist - leftDist) / 20));
                                            }
                                            else
                                            {
                                                surfaceNormal = MathHelper.Pi;
                                            }
                                        }
                                        else if (bottomDist <= leftDist && bottomDist <= rightDist && bottomDist < topDist)
                                        {
                                            colbox = new Rectangle((int)bullet1.pos.X - 10, (int)bullet1.pos.Y, 1, 720 - (int)bullet1.pos.Y);
                                            CreateCollisionTexture(0, false);
                                            colbox = new Rectangle((int)bullet1.pos.X + 10, (int)bullet1.pos.Y, 1, 720 - (int)bullet1.pos.Y);
                                            CreateCollisionTexture(1, false);
                                            if (leftDist > rightDist)
                                            {
                                                surfaceNormal = (float)(2 * Math.PI - Math.Atan((leftDist - rightDist) / 20));
                                            }
                                            else if (rightDist > leftDist)
                                            {
                                                surfaceNormal = (float)Math.Atan(((float)rightDist - (float)leftDist) / 20);
                                            }
                                            else
                                            {
                                                surfaceNormal = MathHelper.TwoPi;
                                            }
                                        }

                                        else
                                        {
                                            // When no side is strictly nearest, for example two
                                            // equal distances, the bullet simply reverses, and
                                            // equalSurfaces skips the reflection this once.
                                            bullet1.speed.X = bullet1.speed.X * -1;
                                            bullet1.speed.Y = bullet1.speed.Y * -1;
                                            equalSurfaces = true;
                                        }
                                        if (equalSurfaces == true)
                                        {
                                            equalSurfaces = false;
                                        }
                                        else
                                        {
                                            // Angles follow speed = (sin a, -cos a) × magnitude,
                                            // as the last two lines show, so 0 points up the
                                            // screen. hitAngle only chooses between the reflection
                                            // π + 2·normal − angle and sending the bullet straight
                                            // out along the normal. Example: a flat floor has
                                            // normal 2π; a bullet at 3π/4 (down and right) gets π
                                            // + 4π − 3π/4, which is π/4 (up and right).
                                            if (surfaceNormal > bullet1.angle)
                                            {
                                                hitAngle = surfaceNormal - bullet1.angle;
                                                bounceAngle = surfaceNormal + MathHelper.Pi + hitAngle;
                                            }
                                            else if (bullet1.angle > surfaceNormal)
                                            {
                                                hitAngle = bullet1.angle - surfaceNormal;
                                                bounceAngle = surfaceNormal + MathHelper.Pi - hitAngle;
                                            }
                                            else
                                            {
                                                hitAngle = 0;
                                            }
                                            if (hitAngle != 0)
                                            {
                                                bounceAngle = MathHelper.Pi + surfaceNormal * 2 - bullet1.angle;
                                            }
                                            else
                                            {
                                                bounceAngle = surfaceNormal;
                                            }
                                            bullet1.speed.X = (float)(Math.Sin(bounceAngle) * bullet1.combinedSpeed);
                                            bullet1.speed.Y = (float)(Math.Cos(bounceAngle) * -bullet1.combinedSpeed);
                                        }
                                    }
                                }

                            }
                        }
                        // Each cloud, each frame, has a 1 in 100000 chance to toggle rain, but
                        // rain never starts on level 9. A toggle also picks a new target sky
                        // colour: grey-blue while raining, brighter blue otherwise. rainPos
                        // restarts at -720 when rain begins.
                        foreach (Cloud cloud in clouds)
                        {
                            if (randomize.Next(100000) == 91285)
                            {
                                if (rainy == true)
                                {
                                    rainy = false;
                                }
                                else if (level != 9)
                                {
                                    rainy = true;
                                    rainPos = -720;
                                }
                                if (rainy)
                                {
                                    skyCol2.R = (byte)(randomize.Next(80, 100));
                                    skyCol2.G = (byte)(randomize.Next(90, 110));
                                    skyCol2.B = (byte)(randomize.Next(110, 130));
                                }
                                else
                                {
                                    skyCol2.R = (byte)(randomize.Next(100, 160));
                                    skyCol2.G = (byte)(randomize.Next(140, 200));
                                    skyCol2.B = (byte)(randomize.Next(200, 255));
                                }
                            }
                            cloud.Update(rainy, wind);
                        }
                        // Each colour channel moves by 1 per frame toward the target, so a change
                        // from R 100 to R 130 takes 30 frames.
                        if (skyCol != skyCol2)
                        {
                            // For a soft transition.
                            if (skyCol.R < skyCol2.R) { skyCol.R += 1; }
                            if (skyCol.R > skyCol2.R) { skyCol.R -= 1; }
                            if (skyCol.G < skyCol2.G) { skyCol.G += 1; }
                            if (skyCol.G > skyCol2.G) { skyCol.G -= 1; }
                            if (skyCol.B < skyCol2.B) { skyCol.B += 1; }
                            if (skyCol.B > skyCol2.B) { skyCol.B -= 1; }
                        }
                        else
                        {
                            // Once the target is reached, a new random target in the current
                            // weather's range is picked at once, so the sky keeps drifting.
                            if (rainy == true)
                            {
                                skyCol2.R = (byte)(randomize.Next(80, 100));
                                skyCol2.G = (byte)(randomize.Next(90, 110));
                                skyCol2.B = (byte)(randomize.Next(110, 130));
                            }
                            else
                            {
                                skyCol2.R = (byte)(randomize.Next(100, 160));
                                skyCol2.G = (byte)(randomize.Next(140, 200));
                                skyCol2.B = (byte)(randomize.Next(200, 255));
                            }
                        }



                        // lineCounter steps 0, 2, 4 up to 18 and back to 0, one step every 0.04 s,
                        // so the cycle repeats about every 0.4 s.
                        lineTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (lineTime > 0.04)
                        {
                            if (lineCounter < 18)
                            {
                                lineCounter += 2;
                            }
                            else
                            {
                                lineCounter = 0;
                            }
                            lineTime = 0;
                        }
                        // A guide line is only rebuilt when that car has moved or turned since the
                        // line was made. Player two's line is checked only once a second pad has
                        // joined.
                        if (players[0].posX != guideLine[0].posX || players[0].posY != guideLine[0].posY || players[0].rot != guideLine[0].rot)
                        {
                            createLine1(gameTime);
                        }
                        if (pad2 > 0)
                        {
                            if (players[1].posX != guideLine[1].posX || players[1].posY != guideLine[1].posY || players[1].rot != guideLine[1].rot)
                            {
                                createLine2(gameTime);
                            }
                        }
                    }

                // Enemy motion. It also runs when players[0].health is -10, the case the
                // round-over screen treats specially.
                if (state == 1 || players[0].health == -10)
                {



                    // The grid's left edge enemyPosL moves left by enSpeed per frame, four times
                    // faster in state 4. It moves only once scoring passes 2 (or always in invader
                    // mode), and not during a strike.
                    if (scoring > 2 || invader == true)
                    {
                        if (!striking)
                        {
                            if (state == 4)
                            {
                                enemyPosL = enemyPosL - (levels1[level - 1].enSpeed * 4);
                            }
                            else
                            {
                                enemyPosL = enemyPosL - levels1[level - 1].enSpeed;
                            }
                        }
                    }

                    // Hurt timers count up every frame; the hit tests require 0.5 s, so the -2 set
                    // on a hit gives 2.5 s of safety.
                    players[0].playerHurtTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (numPlayers == 2)
                        players[1].playerHurtTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // While no live enemy is on screen, enSpeed is multiplied by 16 for one frame
                    // so the grid hurries in. It is divided back at the start of the next frame,
                    // before the check runs again, so the factor never builds up.
                    if (noneOnScreen == true)
                    {
                        levels1[level - 1].enSpeed /= 16;
                    }
                    noneOnScreen = true;
                    foreach (Enemy enem1 in enemies1)
                    {
                        if (enem1.viewPos.Y > -20 && enem1.type >= 0)
                        {
                            noneOnScreen = false;
                            break;
                        }
                    }
                    if (noneOnScreen == true)
                    {
                        levels1[level - 1].enSpeed *= 16;
                    }
                    // An enemy may shoot only if it is alive and on screen, and no live enemy
                    // within 20 px horizontally sits in a lower grid row (a smaller pos.Y).
                    // Enemies that pass Y 750 are marked dead (-1).
                    foreach (Enemy enem1 in enemies1)
                    {
                        if (enem1.type >= 0 && enem1.viewPos.Y > 0)
                        {
                            enem1.shooting = true;
                        }
                        else
                        {
                            enem1.shooting = false;
                        }
                        if (enem1.viewPos.Y > 750)
                        {
                            enem1.type = -1;
                        }
                        foreach (Enemy enem3 in enemies1)
                        {
                            if (enem3.viewPos.X <= enem1.viewPos.X + 20 && enem3.viewPos.X >= enem1.viewPos.X - 20)
                            {
                                if (enem3.pos.Y < enem1.pos.Y && enem3.type > -1)
                                {
                                    enem1.shooting = false;
                                }
                            }
                        }
                        if (scoring > 2 || invader == true)
                        {
                            if (!striking)
                            {
                                // Phases 2 and 3 are step-downs. The grid drops by 2 × enSpeed per
                                // frame (8× in state 4) until enemies1[0] reaches enMove. Then
                                // every row is re-spaced from enemies1[0] by grid1.scale × 100 per
                                // row, and sideways motion resumes in the opposite phase: 2
                                // becomes 1 and 3 becomes 0.
                                if (enemyMovement == 2 || enemyMovement == 3)
                                {
                                    enemyPosL = levels1[level - 1].bounceR - ((levels1[level - 1].enemiesX - 1) * levels1[level - 1].enemyDist);
                                    if (state == 4)
                                    {
                                        enem1.viewPos.Y += levels1[level - 1].enSpeed * 8;
                                    }
                                    else
                                    {
                                        enem1.viewPos.Y += levels1[level - 1].enSpeed * 2;
                                    }
                                    if (enemies1[0].viewPos.Y >= enMove)
                                    {
                                        foreach (Enemy enem in enemies1)
                                        {
                                            enem.viewPos.Y = enemies1[0].viewPos.Y - ((enem.pos.Y - 1) * (grid1.scale * 100));
                                        }

                                        if (enemyMovement == 2)
                                        {
                                            enemyMovement = 1;
                                        }
                                        else if (enemyMovement == 3)
                                        {
                                            enemyMovement = 0;
                                        }
                                    }
                                }
                                else
                                {

                                    // Rows snake: with phase 0, even rows (by pos.Y) move right by
                                    // enSpeed and odd rows move left; phase 1 swaps them. State 4
                                    // moves four times faster.
                                    if (decimal.Remainder((decimal)enem1.pos.Y, 2) == 0)
                                    {
                                        if (enemyMovement == 0)
                                        {
                                            if (state == 4)
                                            {
                                                enem1.viewPos.X += levels1[level - 1].enSpeed * 4;
                                            }
                                            else
                                            {
                                                enem1.viewPos.X += levels1[level - 1].enSpeed;
                                            }
                                        }
                                        else if (enemyMovement == 1)
                                        {
                                            if (state == 4)
                                            {
                                                enem1.viewPos.X -= levels1[level - 1].enSpeed * 4;
                                            }
                                            else
                                            {
                                                enem1.viewPos.X -= levels1[level - 1].enSpeed;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (enemyMovement == 0)
                                        {
                                            if (state == 4)
                                            {
                                                enem1.viewPos.X -= levels1[level - 1].enSpeed * 4;
                                            }
                                            else
                                            {
                                                enem1.viewPos.X -= levels1[level - 1].enSpeed;
                                            }
                                        }
                                        else if (enemyMovement == 1)
                                        {
                                            if (state == 4)
                                            {
                                                enem1.viewPos.X += levels1[level - 1].enSpeed * 4;
                                            }
                                            else
                                            {
                                                enem1.viewPos.X += levels1[level - 1].enSpeed;
                                            }
                                        }
                                    }
                                }
                                // An enemy allowed to shoot within 150 px horizontally of any car
                                // can launch, at most once per second (firedTime). Each parked
                                // missile (below Y 720) has a 1 in 24 chance to jump to that
                                // enemy's position. firedTime restarts even if no missile was
                                // chosen.
                                if (numPlayers == 2)
                                {
                                    if ((enem1.shooting == true && enem1.viewPos.X > players[0].posX - 150 && enem1.viewPos.X < players[0].posX + 150) || (enem1.shooting == true && enem1.viewPos.X > players[1].posX - 150 && enem1.viewPos.X < players[1].posX + 150))
                                    {
                                        if (firedTime > 1)
                                        {
                                            firedTime = 0;
                                            foreach (Missile mis in missile1)
                                            {
                                                if (mis.pos.Y > 720)
                                                {
                                                    if (randomize.Next(1, 25) == 2)
                                                    {
                                                        mis.pos = enem1.viewPos;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (enem1.shooting == true && enem1.viewPos.X > players[0].posX - 150 && enem1.viewPos.X < players[0].posX + 150)
                                    {
                                        if (firedTime > 1)
                                        {
                                            firedTime = 0;
                                            foreach (Missile mis in missile1)
                                            {
                                                if (mis.pos.Y > 720)
                                                {
                                                    if (randomize.Next(1, 25) == 2)
                                                    {
                                                        mis.pos = enem1.viewPos;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The smoke puff rises 5 px per frame while its alpha drops by 10 and its red and
                // green by 1, until it is nearly clear.
                if (state == 1 || players[0].health == -10)
                {
                    if (smokeCol.A > 10)
                    {
                        smokeCol.A -= 10;
                        smokePos.Y = smokePos.Y - 5;
                        smokeCol.R -= 1;
                        smokeCol.G -= 1;
                    }
                    else
                    {
                        smokeCol.A = 0;
                    }
                    // Match clearing, normal mode only. scoring is a timer that the frame time
                    // below keeps advancing and that grid events reset to 0 or 1, so this pass
                    // runs only during the first second after a change.
                    if (scoring < 1 && invader == false)
                    {

                        foreach (Enemy enem1 in enemies1)
                        {
                            // Enemies eaten by the dog (-5) become plain dead cells here, and
                            // dogging ends.
                            if (enem1.type == -5)
                            {
                                enem1.type = -1;
                                dogging = false;
                            }

                            enem1.matchedU = false;
                            enem1.matchedD = false;
                            enem1.matchedL = false;
                            enem1.matchedR = false;
                            enem1.numMatched = 0;

                            // Enemies still above the screen are reset to type 0, so they cannot
                            // take part in a match until they come into view.
                            if (enem1.viewPos.Y < 0)
                            {
                                enem1.type = 0;
                            }

                        }
                        numMatched = 1;

                        // enemies1 is laid out row by row, with enemiesX columns and Lines rows,
                        // and pos.X and pos.Y count from 1. That makes i ± 1 the left and right
                        // neighbours and i ± enemiesX the rows on either side. A type 10 enemy
                        // explodes and takes every neighbour with a type from 0 to 9 with it. Each
                        // kill adds 1000 × scoreMulti and then raises the multiplier, so three
                        // kills at multiplier 1 pay 1000 + 2000 + 3000.
                        for (int i = 0; i < (levels1[level - 1].enemiesX * Lines); i++)
                        {
                            {
                                if (enemies1[i].type == 10)
                                {
                                    soundBank.PlayCue("explosion");
                                    {
                                        enemies1[i].type = -2;
                                        ss1 = addScore(enemies1[i]);
                                        score += 1000 * scoreMulti;
                                        scoreMulti++;
                                        killed++;
                                    }
                                    // The exploded enemy is set to -2 with scale 0, while the
                                    // neighbours become -1 at once, so only the centre keeps the
                                    // -2 type.
                                    enemies1[i].scale = 0;
                                    if (enemies1[i].pos.X > 1 && enemies1[i - 1].type >= 0 && enemies1[i - 1].type < 10)
                                    {
                                        {
                                            enemies1[i - 1].type = -1;
                                            ss1 = addScore(enemies1[i - 1]);
                                            score += 1000 * scoreMulti;
                                            scoreMulti++;
                                            killed++;
                                        }
                                    }
                                    if (enemies1[i].pos.X < levels1[level - 1].enemiesX && enemies1[i + 1].type >= 0 && enemies1[i + 1].type < 10)
                                    {
                                        {
                                            enemies1[i + 1].type = -1;
                                            ss1 = addScore(enemies1[i + 1]);
                                            score += 1000 * scoreMulti;
                                            scoreMulti++;
                                            killed++;
                                        }
                                    }
                                    if (enemies1[i].pos.Y > 1 && enemies1[i - levels1[level - 1].enemiesX].type >= 0 && enemies1[i - levels1[level - 1].enemiesX].type < 10)
                                    {

                                        {
                                            enemies1[i - levels1[level - 1].enemiesX].type = -1;
                                            ss1 = addScore(enemies1[i - levels1[level - 1].enemiesX]);
                                            score += 1000 * scoreMulti;
                                            scoreMulti++;
                                            killed++;
                                        }
                                    }
                                    if (enemies1[i].pos.Y < Lines && enemies1[i + levels1[level - 1].enemiesX].type >= 0 && enemies1[i + levels1[level - 1].enemiesX].type < 10 && enemies1[i + levels1[level - 1].enemiesX].viewPos.Y >= 0)
                                    {

                                        {

                                            enemies1[i + levels1[level - 1].enemiesX].type = -1;
                                            ss1 = addScore(enemies1[i + levels1[level - 1].enemiesX]);
                                            score += 1000 * scoreMulti;
                                            scoreMulti++;
                                            killed++;
                                        }
                                    }
                                }
                            }
                        }
                        // Each marked enemy (type above 0) compares itself with its right
                        // neighbour and with the next row. Equal types flag both cells and add one
                        // to each one's numMatched, so the middle of three in a row ends with 2.
                        for (int i = 0; i < (levels1[level - 1].enemiesX * Lines); i++)
                        {
                            if (enemies1[i].type > 0)
                            {
                                if (enemies1[i].pos.X < levels1[level - 1].enemiesX)
                                {
                                    if (enemies1[i].type == enemies1[i + 1].type)
                                    {
                                        enemies1[i].matchedR = true;
                                        enemies1[i + 1].matchedL = true;

                                        enemies1[i].numMatched++;
                                        enemies1[i + 1].numMatched++;
                                    }
                                }
                                if (enemies1[i].pos.Y < Lines)
                                {
                                    if (enemies1[i].type == enemies1[i + levels1[level - 1].enemiesX].type)
                                    {
                                        enemies1[i].matchedU = true;
                                        enemies1[i + levels1[level - 1].enemiesX].matchedD = true;

                                        enemies1[i].numMatched++;
                                        enemies1[i + levels1[level - 1].enemiesX].numMatched++;
                                    }

                                }
                            }
                        }
                        // Two or more matches, as in the middle of three or the corner of an L,
                        // start the grow-out. Scale 0.5 is an enemy at rest, and moving it to 0.51
                        // both starts the growth below and stops it from scoring twice. Each
                        // flagged neighbour is started as well, so the ends of a line of three,
                        // which have only one match each, still clear.
                        for (int i = 0; i < (levels1[level - 1].enemiesX * Lines); i++)
                        {
                            if (enemies1[i].numMatched > 1)
                            {
                                if (enemies1[i].scale == 0.5f)
                                {
                                    enemies1[i].scale = 0.51f;
                                    ss1 = addScore(enemies1[i]);
                                    score += 1000 * scoreMulti;
                                    scoreMulti++;
                                    killed++;
                                }
                                if (enemies1[i].matchedR == true)
                                {
                                    if (enemies1[i + 1].scale == 0.5f)
                                    {
                                        enemies1[i + 1].scale = 0.51f;
                                        ss1 = addScore(enemies1[i + 1]);
                                        score += 1000 * scoreMulti;
                                        scoreMulti++;
                                        killed++;
                                    }
                                }
                                if (enemies1[i].matchedL == true)
                                {
                                    if (enemies1[i - 1].scale == 0.5f)
                                    {
                                        enemies1[i - 1].scale = 0.51f;
                                        ss1 = addScore(enemies1[i - 1]);
                                        score += 1000 * scoreMulti;
                                        scoreMulti++;
                                        killed++;
                                    }
                                }
                                if (enemies1[i].matchedU == true)
                                {
                                    if (enemies1[i + levels1[level - 1].enemiesX].scale == 0.5f)
                                    {
                                        enemies1[i + levels1[level - 1].enemiesX].scale = 0.51f;
                                        ss1 = addScore(enemies1[i + levels1[level - 1].enemiesX]);
                                        score += 1000 * scoreMulti;
                                        scoreMulti++;
                                        killed++;
                                    }
                                }
                                if (enemies1[i].matchedD == true)
                                {
                                    if (enemies1[i - levels1[level - 1].enemiesX].scale == 0.5f)
                                    {
                                        enemies1[i - levels1[level - 1].enemiesX].scale = 0.51f;
                                        ss1 = addScore(enemies1[i - levels1[level - 1].enemiesX]);
                                        score += 1000 * scoreMulti;
                                        scoreMulti++;
                                        killed++;
                                        soundBank.PlayCue("ding");
                                    }
                                }
                            }
                        }
                    }
                    // In invader mode, once every enemy in the first row (indices 0 to enemiesX −
                    // 1) is dead and more than one row remains, minusLine drops that row and
                    // scoring restarts at 1.
                    if (invader == true)
                    {
                        if (scoring < 2)
                        {
                            for (int i = 0; i < levels1[level - 1].enemiesX; i++)
                            {
                                if (enemies1[i].type == -1)
                                {
                                    endLine = true;
                                }
                                else
                                {
                                    endLine = false;
                                    break;
                                }
                            }
                            if (endLine == true && Lines > 1)
                            {
                                scoring = 1;
                                enemies1 = minusLine();
                            }
                        }
                    }
                    // Between 1 and 2.5 s after a change, a live enemy whose cell in the next row
                    // (i + enemiesX, drawn one row higher) is empty moves into it. The type is
                    // copied across, and the new cell's picture starts 9/10 of enemyDist lower and
                    // rises by a tenth per frame for 9 frames. Each move sets scoring back to 1,
                    // so the shifting continues until nothing more can move.
                    if (scoring < 2.5 && scoring > 1 && invader == false)
                    {
                        for (int i = 0; i < (levels1[level - 1].enemiesX * Lines); i++)
                        {
                            if (enemies1[i].pos.Y < Lines && enemies1[i].type >= 0 && enemies1[i].movingUp == 0 && enemies1[i + levels1[level - 1].enemiesX].type == -1)
                            {
                                scoring = 1;
                                moving = true;
                                moved = true;
                                enemies1[i + levels1[level - 1].enemiesX].type = enemies1[i].type;
                                enemies1[i + levels1[level - 1].enemiesX].viewPos.Y += (levels1[level - 1].enemyDist / 10) * 9;
                                enemies1[i + levels1[level - 1].enemiesX].movingUp = 9;
                                enemies1[i].type = -1;
                            }
                            if (enemies1[i].movingUp > 0)
                            {
                                enemies1[i].viewPos.Y -= levels1[level - 1].enemyDist / 10;
                                enemies1[i].movingUp--;
                            }
                        }
                        // Same first-row check as invader mode: a fully empty first row is removed
                        // while more than one row remains.
                        for (int i = 0; i < levels1[level - 1].enemiesX; i++)
                        {
                            if (enemies1[i].type == -1)
                            {
                                endLine = true;
                            }
                            else
                            {
                                endLine = false;
                                break;
                            }
                        }
                        if (endLine == true && Lines > 1)
                        {
                            scoring = 1;
                            enemies1 = minusLine();
                        }
                    }
                    // Between 2.5 and 3 s with no change, the score multiplier drops back to 1, so
                    // the next chain starts again at 1000.
                    if (scoring < 3 && scoring > 2.5)
                    {
                        scoreMulti = 1;
                    }
                    // moving becomes true if any enemy is still rising. Once all have settled
                    // after a move, scoring drops to 0 so the match pass runs again on the new
                    // layout.
                    foreach (Enemy enem1 in enemies1)
                    {
                        if (enem1.movingUp == 0)
                        {
                            moving = false;
                        }
                        else
                        {
                            moving = true;
                            break;
                        }
                    }
                    if (moving == false && moved == true)
                    {
                        moved = false;
                        scoring = 0;
                    }

                    // Cleared enemies grow by 0.005 per frame from 0.51 and die once scale passes
                    // 1, about 99 frames later. Their scale is reset to 0.5 for reuse. While any
                    // enemy is growing, scoring is held at 0.
                    foreach (Enemy enem1 in enemies1)
                    {
                        if (enem1.scale > 0.5)
                        {
                            enem1.scale += 0.005f;
                            if (enem1.scale > 1)
                            {
                                enem1.type = -1;
                                enem1.scale = 0.5f;
                            }
                            else
                            {
                                scoring = 0;
                            }
                        }
                    }
                    firedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    scoring = scoring + (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // When enemyPosL enters the window that centres the grid on 640, scoring
                    // restarts and every enemy's X is snapped back to its column. The window is 2
                    // px wide normally and 22 px while sped up, when each frame's step is eight
                    // times larger. Example: enemyDist 50 and enemiesX 9 give a normal window of
                    // 440 to 442.
                    if (spedUp)
                    {
                        if (enemyPosL <= 650 - (levels1[level - 1].enemyDist * (levels1[level - 1].enemiesX - 1) / 2) + 2 && enemyPosL > 630 - (levels1[level - 1].enemyDist * (levels1[level - 1].enemiesX - 1) / 2))
                        {
                            scoring = 0;
                            enemyPosL = 640 - (levels1[level - 1].enemyDist * levels1[level - 1].enemiesX / 2);
                            foreach (Enemy enem1 in enemies1)
                            {
                                // Column X is pos.X × enemyDist plus half the viewport width,
                                // minus one enemyDist, minus half the grid width. With a 1280
                                // width, enemyDist 50 and 9 columns, column 1 lands at 440 and
                                // column 9 at 840, centred on 640.
                                enem1.viewPos.X = enem1.pos.X * levels1[level - 1].enemyDist;
                                enem1.viewPos.X += (base.GraphicsDevice.Viewport.Width / 2) - (levels1[level - 1].enemyDist) - ((levels1[level - 1].enemiesX - 1) * levels1[level - 1].enemyDist / 2);
                            }
                        }
                    }
                    else
                    {
                        if (enemyPosL <= 640 - (levels1[level - 1].enemyDist * (levels1[level - 1].enemiesX - 1) / 2) + 2 && enemyPosL > 640 - (levels1[level - 1].enemyDist * (levels1[level - 1].enemiesX - 1) / 2))
                        {
                            scoring = 0;
                            enemyPosL = 640 - (levels1[level - 1].enemyDist * levels1[level - 1].enemiesX / 2);
                            foreach (Enemy enem1 in enemies1)
                            {
                                enem1.viewPos.X = enem1.pos.X * levels1[level - 1].enemyDist;
                                enem1.viewPos.X += (base.GraphicsDevice.Viewport.Width / 2) - (levels1[level - 1].enemyDist) - ((levels1[level - 1].enemiesX - 1) * levels1[level - 1].enemyDist / 2);
                            }
                        }
                    }
                    // The grid lines fade to 15 alpha between 2 and 7 s after a change, and come
                    // back to 128 when the grid is within ±20 px of centre. The alpha rises 3 per
                    // frame and falls 1 per frame toward the target.
                    if (scoring >= 2 && scoring <= 7)
                    {
                        gridAlpha = 15;
                    }
                    else
                    {
                        if (enemyPosL <= 640 - (levels1[level - 1].enemyDist * (levels1[level - 1].enemiesX - 1) / 2) + 20 && enemyPosL > 640 - (levels1[level - 1].enemyDist * (levels1[level - 1].enemiesX - 1) / 2) - 20)
                        {
                            gridAlpha = 128;
                        }
                    }
                    if (gridCol.A < gridAlpha)
                    {
                        gridCol.A += 3;
                    }
                    else if (gridCol.A > gridAlpha)
                    {
                        gridCol.A -= 1;
                    }
                }
                if (state == 1 || players[0].health == -10)
                {

                    // When any enemy reaches bounceL, addLine adds a row and the whole grid is
                    // laid out again between bounceL and bounceR. Each row starts at the end it
                    // will move away from next. A step-down (2 or 3) then begins, with enMove one
                    // enemyDist below enemies1[0]. The loop breaks because enemies1 has just been
                    // replaced.
                    foreach (Enemy enem1 in enemies1)
                    {
                        if (enem1.viewPos.X <= levels1[level - 1].bounceL)
                        {
                            if (enemyMovement == 0)
                            {
                                enemies1 = addLine();
                                foreach (Enemy enem2 in enemies1)
                                {
                                    if (decimal.Remainder((decimal)enem2.pos.Y, 2) == 0)
                                    {
                                        enem2.viewPos.X = levels1[level - 1].bounceR - ((levels1[level - 1].enemiesX - enem2.pos.X) * levels1[level - 1].enemyDist) - 1;
                                    }
                                    else
                                    {
                                        enem2.viewPos.X = levels1[level - 1].bounceL + ((enem2.pos.X - 1) * levels1[level - 1].enemyDist) + 1;
                                    }
                                }
                                enemyMovement = 2;
                                enMove = enemies1[0].viewPos.Y + levels1[level - 1].enemyDist;
                                break;
                            }
                            else if (enemyMovement == 1)
                            {
                                enemies1 = addLine();
                                foreach (Enemy enem2 in enemies1)
                                {
                                    if (decimal.Remainder((decimal)enem2.pos.Y, 2) == 0)
                                    {
                                        enem2.viewPos.X = levels1[level - 1].bounceL + ((enem2.pos.X - 1) * levels1[level - 1].enemyDist) + 1;
                                    }
                                    else
                                    {
                                        enem2.viewPos.X = levels1[level - 1].bounceR - ((levels1[level - 1].enemiesX - enem2.pos.X) * levels1[level - 1].enemyDist) - 1;
                                    }
                                }
                                enemyMovement = 3;
                                enMove = enemies1[0].viewPos.Y + levels1[level - 1].enemyDist;
                                break;
                            }
                        }
                    }
                    if (state == 1)
                    {
                        // Two power-up slots. An idle slot whose plane is off screen (X below -255
                        // or above 1535) has a 1 in 2500 chance per frame to spawn. pu[0] is set
                        // true only when some player has under 10 health, and pu[5] is cleared in
                        // invader mode, before pu is passed to the PowerUp constructor.
                        for (int i = 0; i < 2; i++)
                        {
                            if (powerUp1[i].state == 0)
                            {
                                if (powerUp1[i].planePos.X < -255 || powerUp1[i].planePos.X > 1535)
                                {
                                    if (randomize.Next(0, 2500) == 29)
                                    {
                                        if (players[0].health < 10)
                                        {
                                            pu[0] = true;
                                        }
                                        else if (numPlayers == 2)
                                        {
                                            if (players[1].health < 10)
                                            {
                                                pu[0] = true;
                                            }
                                            else
                                            {
                                                pu[0] = false;
                                            }
                                        }
                                        else
                                        {
                                            pu[0] = false;
                                        }
                                        if (invader == true)
                                        {
                                            pu[5] = false;
                                        }
                                        powerUp1[i] = new PowerUp(players[0].posY, pu);
                                        if (powerUp1[i].state == 1)
                                        {
                                            soundBank.PlayCue("plane");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Every power-up is updated, then caught by any car it touches. On the plane
                    // or while falling, the catch box is a 35-pixel strip starting 10 px right of
                    // the car's X; once it rests or rises, the full av box is used.
                    foreach (PowerUp pwr in powerUp1)
                    {
                        pwr.Update();
                        if (pwr.state == 1 || pwr.state == 2)
                        {
                            for (int i = 0; i < numPlayers; i++)
                            {
                                if ((pwr.state == 1 || pwr.speed.Y > 0))
                                {
                                    enRect = new Rectangle((int)players[i].posX+10, (int)players[i].posY - (av.Height / 2), 35, av.Height);
                                }
                                else
                                {
                                    enRect = new Rectangle((int)players[i].posX-(av.Width/2), (int)players[i].posY - (av.Height / 2), av.Width, av.Height);
                                }
                                bulletRect = new Rectangle((int)pwr.pos.X - 20, (int)pwr.pos.Y - 20, 40, 40);
                                if (enRect.Intersects(bulletRect) == true)
                                {
                                    soundBank.PlayCue("ding");
                                    // Type 1 heals 2 health, capped at 10, so 9 becomes 10. It is
                                    // used up at once: from the plane its state becomes -1, from
                                    // the ground 0.
                                    if (pwr.type == 1)
                                    {
                                        if (players[i].health < 9)
                                        {
                                            players[i].health += 2;
                                        }
                                        else
                                        {
                                            players[i].health = 10;
                                        }
                                        if (pwr.state == 1)
                                        {
                                            pwr.state = -1;
                                        }
                                        else
                                        {
                                            pwr.state = 0;
                                        }
                                    }
                                    else
                                    {
                                        // Any other type is held: state 3 for player one and 5 for
                                        // player two. Catching one puts that player's other held
                                        // power-up back to 0, so each player holds at most one.
                                        if (i == 0)
                                        {
                                            if (pwr == powerUp1[0])
                                            {
                                                if (powerUp1[1].state == 3)
                                                {
                                                    powerUp1[1].state = 0;
                                                }
                                            }
                                            else
                                            {
                                                if (powerUp1[0].state == 3)
                                                {
                                                    powerUp1[0].state = 0;
                                                }
                                            }
                                            pwr.state = 3;
                                        }
                                        else
                                        {
                                            if (pwr == powerUp1[0])
                                            {
                                                if (powerUp1[1].state == 5)
                                                {
                                                    powerUp1[1].state = 0;
                                                }
                                            }
                                            else
                                            {
                                                if (powerUp1[0].state == 5)
                                                {
                                                    powerUp1[0].state = 0;
                                                }
                                            }
                                            pwr.state = 5;
                                        }
                                    }
                                }
                            }
                        }
                        // A loose power-up touching ground bounces up at half speed if it was
                        // falling faster than 0.5. Two probes at its edges (X ± 20) set its tilt
                        // rot2 from atan of their depth difference over 50.
                        if (pwr.state == 2)
                        {
                            colbox = new Rectangle((int)pwr.pos.X - 20, (int)pwr.pos.Y + 20, 40, 10);
                            CreateCollisionTexture(0, false);
                            if (collided == true)
                            {
                                if (pwr.speed.Y > 0.5f) { pwr.speed.Y *= -0.5f; }
                                leftDist = 1;
                                rightDist = 1;
                                colbox = new Rectangle((int)pwr.pos.X - 20, (int)pwr.pos.Y + 20, 1, 10);
                                CreateCollisionTexture(0, false);
                                colbox = new Rectangle((int)pwr.pos.X + 20, (int)pwr.pos.Y + 20, 1, 10);
                                CreateCollisionTexture(1, false);
                                if (rightDist > leftDist)
                                {
                                    pwr.rot2 = (float)Math.Atan((rightDist - leftDist) / 50);
                                }
                                else if (leftDist > rightDist)
                                {
                                    pwr.rot2 = (float)-Math.Atan((leftDist - rightDist) / 50);
                                }
                                else
                                {
                                    pwr.rot2 = 0;
                                }

                            }
                        }
                        // Player one's left trigger uses a held power-up, unless that car is
                        // frozen by a hit. The last argument is the slot index, 0 or 1.
                        if (pwr.state == 3)
                        {
                            if (players[0].player1.Triggers.Left > 0.5 && players[0].playerHit == 0)
                            {
                                if (pwr == powerUp1[0])
                                {
                                    usePowerUp(pwr.type, 0, 0);
                                }
                                else
                                {
                                    usePowerUp(pwr.type, 0, 1);
                                }
                            }
                        }
                        if (pwr.state == 5)
                        {
                            if (players[1].player1.Triggers.Left > 0.5 && players[1].playerHit == 0)
                            {
                                if (pwr == powerUp1[0])
                                {
                                    usePowerUp(pwr.type, 1, 0);
                                }
                                else
                                {
                                    usePowerUp(pwr.type, 1, 1);
                                }
                            }
                        }
                        // During a strike with enMove2 above 0, the grid is pushed up 0.2 px until
                        // enemies1[0] reaches enMove2. Then powerUpTime is set to 20 and the
                        // strike ends. This runs inside the loop over power-ups, so it repeats
                        // once for each slot every frame.
                        if (striking == true)
                        {
                            if (enMove2 > 0)
                            {
                                powerUpTime = 0;
                                if (enemies1[0].viewPos.Y > enMove2)
                                {
                                    foreach (Enemy enem2 in enemies1)
                                    {
                                        enem2.viewPos.Y -= 0.2f;
                                    }
                                }
                                else
                                {
                                    powerUpTime = 20;
                                    striking = false;
                                }
                            }
                            else
                            {
                                powerUpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                            }
                        }
                        // An active power-up (state 4) lasts until powerUpTime passes 20 s. If GMT
                        // was on, enSpeed is doubled back. Every type except 4 then clears all
                        // effect flags at once.
                        if (pwr.state == 4)
                        {
                            powerUpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                            if (powerUpTime > 20)
                            {
                                if (GMT)
                                {
                                    levels1[level - 1].enSpeed *= 2;
                                }
                                if (pwr.type != 4)
                                {
                                    pwr.state = 0;
                                    GMT = false;
                                    bombs = false;
                                    armour = false;
                                    striking = false;
                                }
                                else
                                {
                                    // Type 4 ends instead by silencing the growl and sending the
                                    // dog off to the right, dropping to the ground if it is above
                                    // Y 600. The slot is only freed once the dog passes X 1380.
                                    dogGrowl.Pause();
                                    dog1.speed.X = 40;
                                    if(dog1.pos.Y < 600)
                                    {
                                    dog1.speed.Y = 10;
                                    }
                                    else
                                    {
                                        dog1.speed.Y = 0;
                                    }if (dog1.pos.X > 1380)
                                    {
                                        pwr.state = 0;
                                    }
                                }
                            }
                        }
                        // While the dog runs, an 80×55 box at its mouth kills any live enemy it
                        // touches. In the normal mode the kill pays 1000 × multiplier and marks
                        // the enemy -5, which the next match pass turns into -1. In invader mode
                        // it pays a flat 1000.
                        if (pwr.state == 4 && pwr.type == 4)
                        {
                            dog1.Update(powerUpTime);
                            if (dog1.newJump == true)
                            {
                                soundBank.PlayCue("bark");
                            }
                            bulletRect = new Rectangle((int)dog1.pos.X + 20, (int)dog1.pos.Y - 75, 80, 55);

                            foreach (Enemy enem1 in enemies1)
                            {
                                if (enem1.type >= 0)
                                {
                                    enRect = new Rectangle((int)enem1.viewPos.X - 12, (int)enem1.viewPos.Y - 12, 25, 25);

                                    if (enRect.Intersects(bulletRect))
                                    {
                                        soundBank.PlayCue("smash");
                                        if (invader == true)
                                        {
                                            dogging = true;
                                            scoreMulti++;
                                            ss1 = addScore(enem1);
                                            score += 1000;
                                            enem1.type = -2;
                                            dog1.open = 0;
                                        }
                                        else
                                        {
                                            dogging = true;
                                            ss1 = addScore(enem1);
                                            score += 1000 * scoreMulti;
                                            scoreMulti++;
                                            killed++;
                                            enem1.type = -5;
                                            dog1.open = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // started becomes true once player one has dropped below Y 300. After that,
                    // opening the Guide or unplugging player one's pad pauses the game, with the
                    // same sound changes as pressing Start.
                    if (players[0].posY > 300)
                    {
                        started = true;
                    }
                    if (Guide.IsVisible == true || players[0].player1.IsConnected == false)
                    {
                        if (started == true)
                        {

                            engCat.SetVolume(0f);
                            musixCat.SetVolume(0.5f);
                            b_avRT = false;
                            state = 2;
                        }
                    }
                    if (state == 1)
                    {
                        // The shadow sits under each car: a vertical probe from the car to the
                        // screen bottom sets leftDist, and shadowPos.Y is posY + 2 × leftDist −
                        // 100.
                        for (int i = 0; i < numPlayers; i++)
                        {
                            players[i].shadowPos.X = players[i].posX;
                            colbox = new Rectangle((int)players[i].posX, (int)players[i].posY, 1, 720 - (int)players[i].posY);
                            CreateCollisionTexture(0, false);
                            players[i].shadowPos.Y = players[i].posY + (leftDist * 2) - 100;

                            // With two players the round ends only when both are dead. In marathon
                            // the score is the result, and it is stored as a new best in mscore
                            // (normal) or iscore (invader) for this level. pressedA is set so an A
                            // press already held cannot skip the results.
                            if (numPlayers == 2)
                            {
                                if (players[i].health <= 0)
                                {
                                    players[i].dead = true;
                                }
                                if (players[0].dead == true && players[1].dead == true)
                                {
                                    engCat.SetVolume(0f);
                                    musix.Pause();
                                    soundBank.PlayCue("death");
                                    state = 4;
                                    if (marathon == true)
                                    {
                                        win = true;
                                        totalScore = score;

                                        if (invader == false)
                                        {
                                            if (totalScore > saveData1.mscore[level - 1])
                                            {
                                                saveData1.mscore[level - 1] = totalScore;
                                                highScore = true;
                                            }

                                        }
                                        else
                                        {
                                            if (totalScore > saveData1.iscore[level - 1])
                                            {
                                                saveData1.iscore[level - 1] = totalScore;
                                                highScore = true;
                                            }
                                        }
                                    }
                                    pressedA = true;
                                }
                            }
                            else
                            {
                                if (players[0].health <= 0)
                                {
                                    engCat.SetVolume(0f);
                                    musix.Pause();
                                    soundBank.PlayCue("death");
                                    state = 4;
                                    if (marathon == true)
                                    {
                                        win = true;
                                        totalScore = score;

                                        if (invader == false)
                                        {
                                            if (totalScore > saveData1.mscore[level - 1])
                                            {
                                                saveData1.mscore[level - 1] = totalScore;
                                                highScore = true;
                                            }

                                        }
                                        else
                                        {
                                            if (totalScore > saveData1.iscore[level - 1])
                                            {
                                                saveData1.iscore[level - 1] = totalScore;
                                                highScore = true;
                                            }
                                        }
                                    }
                                    pressedA = true;
                                }
                            }
                        }

                        // A normal level is won once killed reaches the level's target. Finishing
                        // under TT adds 1231 points per second left; for example TT 120 finished
                        // at 100 s adds 24620.
                        if (killed >= levels1[level - 1].target && marathon == false && state != 4)
                        {
                            win = true;
                            soundBank.PlayCue("fanfare");
                            pressedA = true;
                            if (gameTimer < levels1[level - 1].TT)
                            {
                                totalScore = score + (int)((levels1[level - 1].TT - gameTimer) * 1231);
                            }
                            else
                            {
                                totalScore = score;
                            }
                            // A new best is kept only outside trial mode. Beating bronze for the
                            // first time also prepares an unlock picture: levels 1, 7, 8 and 9
                            // load theirs from a file, and the rest take it from unlock2.
                            if (totalScore > saveData1.score[level - 1] && Guide.IsTrialMode == false)
                            {
                                if (totalScore >= levels1[level - 1].bronze && saveData1.score[level - 1] < levels1[level - 1].bronze)
                                {
                                    showNewUnlock = new Texture2D(base.GraphicsDevice, 1280, 720);
                                    if (level == 1 || level == 7 || level == 8 || level == 9)
                                    {
                                        showNewUnlock = Content.Load<Texture2D>("Textures\\unlock" + level + " copy");
                                    }
                                    else { showNewUnlock = unlock2[level - 1]; }
                                    newUnlock = true;
                                }
                                saveData1.score[level - 1] = totalScore;
                                highScore = true;
                            }
                            engCat.SetVolume(0f);
                            musix.Pause();
                            state = 4;
                        }
                    }
                }
                    // Round over, won or lost.
                    if (state == 4)
                    {
                        // When players[0].health is -10, enemies that have dropped past the bottom
                        // become dead and all the others are reset to type 0.
                        if (players[0].health == -10)
                        {
                            foreach (Enemy enem1 in enemies1)
                            {
                                if (enem1.viewPos.Y >= 720)
                                {
                                    enem1.type = -1;
                                }
                                else
                                {
                                    enem1.type = 0;
                                }
                            }
                        }
                        // Cars stop moving sideways, and the smoke puff is placed beside any car
                        // that has run out of health.
                        foreach (Player player in players)
                        {
                            player.speedX = 0;
                            if (player.health <= 0)
                            {
                                smokePos = new Vector2(player.posX - 100, player.posY + 50);
                                smokeCol = Color.White;
                            }
                        }
                        // A new best is saved once, then highScore is cleared so it is not saved
                        // again on the next frame.
                        if (highScore == true && cheat == false && Guide.IsTrialMode == false)
                        {
                            saveData1.SaveData(Device);
                            highScore = false;
                        }
                        if (win == true)
                        {
                            if (marathon == false)
                            {
                                // After a normal win, every 0.3 s one remaining enemy gets type
                                // -3, one at a time.
                                endTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                if (endTimer > 0.3)
                                {
                                    foreach (Enemy enem1 in enemies1)
                                    {
                                        if (enem1.type >= 0)
                                        {
                                            enem1.type = -3;
                                            endTimer = 0;
                                            break;
                                        }

                                    }
                                }
                            }
                            // The score counts up by 409 per frame with a chime, then snaps to
                            // totalScore once within 409. For example 1000 toward 2000 goes 1409,
                            // then 2000.
                            if (score < totalScore - 409)
                            {
                                score += 409;
                                soundBank.PlayCue("ding");
                            }
                            else
                            {
                                score = totalScore;
                            }
                            // Choices are taken only once the count-up is finished.
                            if (score == totalScore)
                            {
                                if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                                {
                                    soundBank.PlayCue("ding");
                                    pressedA = true;
                                    // Marathon and the drawn level (11) only offer retry (0) or
                                    // save and return to the menus (1).
                                    if (marathon == true || level >= 11)
                                    {
                                        if (select == 0)
                                        {
                                            StartPlay();
                                        }
                                        if (select == 1)
                                        {
                                            menuNum = 0;
                                            if (cheat == false && Guide.IsTrialMode == false)
                                            {
                                                saveData1.SaveData(Device);
                                            }
                                            StartGame(pad, false);
                                        }
                                    }
                                    else
                                    {
                                        if (select == 0)
                                        {
                                            // After level 10, Next goes to the ending: through the
                                            // unlock screen (state 7) when something new was
                                            // unlocked, otherwise straight to state 8 with the
                                            // title music.
                                            if (level == 10)
                                            {
                                                unlockPos = 0;
                                                if (newUnlock == true)
                                                {
                                                    endGame = 0;
                                                    state = 7;
                                                }
                                                else
                                                {
                                                    endGame = 0;
                                                    MediaPlayer.Play(GSTQ);
                                                    state = 8;
                                                }
                                            }
                                            else
                                            {
                                                // In trial mode, finishing a level returns to the
                                                // menus and opens the purchase prompt instead of
                                                // moving on. In the full game, level goes up by one.
                                                if (Guide.IsTrialMode)
                                                {
                                                    StartGame(pad, false);
                                                    MediaPlayer.Stop();
                                                    buypls = true;
                                                }
                                                else
                                                {
                                                    level++;
                                                }
                                                if (newUnlock == true)
                                                {
                                                    state = 5;
                                                }
                                                else
                                                {
                                                    StartPlay();
                                                }
                                            }

                                        }
                                        // Retry (1) and quit (2) first pass through the unlock
                                        // screens, 5 and 6, when a new unlock is waiting.
                                        if (select == 1)
                                        {
                                            if (newUnlock == true)
                                            {
                                                state = 5;
                                            }
                                            else
                                            {
                                                StartPlay();
                                            }
                                        }
                                        if (select == 2)
                                        {
                                            if (newUnlock == true)
                                            {
                                                state = 6;
                                            }
                                            else
                                            {
                                                StartGame(pad, false);
                                            }
                                            menuNum = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // After a loss, only A is handled: select 0 retries and select 1
                            // returns to the menus.
                            if (players[0].player1.Buttons.A == ButtonState.Released)
                            {
                                pressedA = false;
                            }
                            if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                            {
                                soundBank.PlayCue("ding");
                                pressedA = true;
                                if (select == 0)
                                {
                                    StartPlay();
                                }
                                if (select == 1)
                                {
                                    StartGame(pad, false);
                                    menuNum = 0;
                                }
                            }
                        }
                    }
                }
                // States 5, 6 and 7 wait for A on the unlock picture, clear newUnlock, and then
                // continue: 5 plays, 6 returns to the menus, 7 goes to the ending.
                if (state == 5)
                {
                    if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                    {

                        soundBank.PlayCue("ding");
                        pressedA = true;
                        newUnlock = false;
                        StartPlay();
                    }
                }
                if (state == 6)
                {
                    if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                    {

                        soundBank.PlayCue("ding");
                        pressedA = true;
                        newUnlock = false;
                        StartGame(pad, false);
                    }
                }
                if (state == 7)
                {
                    if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                    {

                        soundBank.PlayCue("ding");
                        pressedA = true; newUnlock = false;
                        MediaPlayer.Play(GSTQ);
                        state = 8;
                    }
                }
                // Ending pages: endGame runs from 0 to 2, stepped by the stick or by A, and B
                // leaves for the menus with film cleared.
                if (state == 8)
                {
                    if (players[0].player1.ThumbSticks.Left.X > 0.5 && pressedStick == false && endGame < 2)
                    {
                        pressedStick = true;
                        endGame++;
                    }
                    if (players[0].player1.ThumbSticks.Left.X < -0.5 && pressedStick == false && endGame > 0)
                    {
                        pressedStick = true;
                        endGame--;
                    }
                    if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                    {
                        pressedA = true;
                        if (endGame < 2)
                        { endGame++; }
                    }
                    if (players[0].player1.Buttons.B == ButtonState.Pressed && pressedB == false)
                    {
                        pressedB = true;
                        film = false;
                        StartGame(pad, false);
                        MediaPlayer.Stop();
                    }
                }
                // Editor. With levChose false it first asks new or edit; select 0 starts a new
                // level named "new level" on base level 0.
                if (state == 10)
                {
                    if (levChose == false)
                    {
                        if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                        {
                            soundBank.PlayCue("ding");
                            pressedA = true;
                            if (select == 0)
                            {
                                customLevel1.name = "new level";
                                customLevel1.baseLevel = 0;
                                levChose = true;
                            }
                            else
                            {
                                // Editing keeps the saved canvas texture as the first and only
                                // shape, placed at 0,0, so new shapes are drawn on top of it.
                                drawing1 = new Shapes[1];
                                numDrawn = 1;
                                drawing1[0] = new Shapes(0f, 0f, 0, 1, customLevTex, true, Color.White);

                                levChose = true;
                                state = 10;
                            }
                        }
                    }
                    else
                    {
                        // Colour picker. Rows 1 to 3 are red, green and blue sliders, row 4 is OK
                        // and row 5 is cancel. B cancels at once, putting the sliders back to the
                        // current colour.
                        if (selecta == true)
                        {
                            if (players[0].player1.Buttons.B == ButtonState.Pressed)
                            {
                                pressedB = true;
                                red = drawCol.R;
                                green = drawCol.G;
                                blue = drawCol.B;
                                selecta = false;

                            }
                            // A on any slider jumps to OK rather than accepting, and sets the A
                            // latch so the same press does not also confirm.
                            if (players[0].player1.Buttons.A == ButtonState.Pressed && select < 4)
                            {
                                pressedA = true;
                                select = 4;
                            }
                            // A full stick push changes a slider by 2.5 per frame, clamped to
                            // 0–255, so crossing the whole range takes about 102 frames.
                            if (select == 1)
                            {
                                red += players[0].player1.ThumbSticks.Left.X * 2.5f;
                                if (red < 0)
                                {
                                    red = 0;
                                }
                                else if (red > 255)
                                {
                                    red = 255;
                                }
                            }
                            if (select == 2)
                            {
                                green += players[0].player1.ThumbSticks.Left.X * 2.5f;
                                if (green < 0)
                                {
                                    green = 0;
                                }
                                else if (green > 255)
                                {
                                    green = 255;
                                }
                            }
                            if (select == 3)
                            {
                                blue += players[0].player1.ThumbSticks.Left.X * 2.5f;
                                if (blue < 0)
                                {
                                    blue = 0;
                                }
                                else if (blue > 255)
                                {
                                    blue = 255;
                                }
                            }
                            // Only OK (4) copies the sliders into drawCol. Pushing left or right
                            // swaps between OK and cancel.
                            if (select == 4)
                            {
                                if ((players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                                {

                                    soundBank.PlayCue("ding");
                                    pressedA = true;
                                    drawCol.R = (byte)red;
                                    drawCol.G = (byte)green;
                                    drawCol.B = (byte)blue;
                                    selecta = false;
                                }
                                if ((players[0].player1.ThumbSticks.Left.X < -0.5 || players[0].player1.ThumbSticks.Left.X > 0.5) && pressedStick == false)
                                {
                                    pressedStick = true;
                                    select = 5;
                                }

                            }

                            if (select == 5)
                            {
                                if ((players[0].player1.Buttons.A == ButtonState.Pressed) && pressedA == false)
                                {

                                    soundBank.PlayCue("ding");
                                    pressedA = true;
                                    red = drawCol.R;
                                    green = drawCol.G;
                                    blue = drawCol.B;
                                    selecta = false;
                                }
                                if ((players[0].player1.ThumbSticks.Left.X < -0.5 || players[0].player1.ThumbSticks.Left.X > 0.5) && pressedStick == false)
                                {
                                    pressedStick = true;
                                    select = 4;
                                }
                            }
                            // Up and down move between rows 1 and 5 and wrap around at both ends.
                            if (players[0].player1.ThumbSticks.Left.Y < -0.5 && pressedStick == false)
                            {

                                pressedStick = true;
                                if (select < 5)
                                {
                                    select++;
                                }
                                else
                                {
                                    select = 1;
                                }
                            }
                            else if (players[0].player1.ThumbSticks.Left.Y > 0.5 && pressedStick == false)
                            {
                                pressedStick = true;
                                if (select > 1)
                                {
                                    select--;
                                }
                                else
                                {
                                    select = 5;
                                }
                            }
                        }
                        else
                        {
                            // Drawing. Y opens the picker on the red row. The left stick moves the
                            // cursor up to 5 px per frame, and the cursor is kept within 0–1280 by
                            // 0–720.
                            if (players[0].player1.Buttons.Y == ButtonState.Pressed)
                            {
                                selecta = true;
                                select = 1;
                            }
                            players[0].posX += players[0].player1.ThumbSticks.Left.X * 5;
                            players[0].posY -= players[0].player1.ThumbSticks.Left.Y * 5;

                            if (players[0].posX < 0)
                            {
                                players[0].posX = 0;
                            }
                            if (players[0].posY < 0)
                            {
                                players[0].posY = 0;
                            }
                            if (players[0].posX > 1280)
                            {
                                players[0].posX = 1280;

                            }
                            if (players[0].posY > 720)
                            {
                                players[0].posY = 720;
                            }

                            // The right stick's Y grows or shrinks the shape by up to a tenth of
                            // its current size per frame, within about 0.005 to 1. Its X turns the
                            // shape, wrapping between 0 and 2π.
                            if ((players[0].player1.ThumbSticks.Right.Y > 0 && shapeScale < 1) || (players[0].player1.ThumbSticks.Right.Y < 0 && shapeScale > 0.005))
                            {
                                shapeScale += (players[0].player1.ThumbSticks.Right.Y / 10) * shapeScale;
                            }
                            shapeRot += players[0].player1.ThumbSticks.Right.X / 20;
                            if (shapeRot <= 0)
                            {
                                shapeRot = MathHelper.TwoPi;
                            }
                            else if (shapeRot >= 2 * Math.PI)
                            {
                                shapeRot = 0;
                            }

                            // The triggers cycle the base level through 0 to 9, wrapping at both
                            // ends, and reload its backgrounds. pressedTrigger makes each pull
                            // count once.
                            if (players[0].player1.Triggers.Left > 0.5 && pressedTrigger == false)
                            {
                                pressedTrigger = true;
                                if (customLevel1.baseLevel > 0)
                                {
                                    customLevel1.baseLevel--;
                                }
                                else
                                {
                                    customLevel1.baseLevel = 9;
                                }
                                back = new Texture2D(base.GraphicsDevice, 1, 7);
                                back = Content.Load<Texture2D>("Textures\\Level" + (customLevel1.baseLevel+1) + "\\back");
                                if (levels1[customLevel1.baseLevel].back2 == true)
                                {
                                    back2 = new Texture2D(base.GraphicsDevice, 1280, 720);
                                    back2 = Content.Load<Texture2D>("Textures\\Level" + (customLevel1.baseLevel+1) + "\\back2");
                                }
                            }
                            if (players[0].player1.Triggers.Right > 0.5 && pressedTrigger == false)
                            {
                                pressedTrigger = true;
                                if (customLevel1.baseLevel < 9)
                                {
                                    customLevel1.baseLevel++;
                                }
                                else
                                {
                                    customLevel1.baseLevel = 0;
                                }
                                back = new Texture2D(base.GraphicsDevice, 1, 7);
                                back = Content.Load<Texture2D>("Textures\\Level" + (customLevel1.baseLevel+1) + "\\back");
                                if (levels1[customLevel1.baseLevel].back2 == true)
                                {
                                    back2 = new Texture2D(base.GraphicsDevice, 1280, 720);
                                    back2 = Content.Load<Texture2D>("Textures\\Level" + (customLevel1.baseLevel+1) + "\\back2");
                                }
                            }
                            if (players[0].player1.Triggers.Left < 0.5 && players[0].player1.Triggers.Right < 0.5)
                            {
                                pressedTrigger = false;
                            }
                            // addShape runs on every frame A is held, because pressedA is not set
                            // here, so holding A keeps stamping shapes.
                            if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                            {
                                pressedA2 = true;
                                drawing1 = addShape();
                            }
                            // When A is released, the canvas is captured into the five-entry undo
                            // ring. undo counts the used entries; when the ring is full, entries
                            // shift down and the oldest is lost.
                            if ((players[0].player1.Buttons.A == ButtonState.Released) && pressedA2 == true)
                            {
                                pressedA2 = false;
                                if (undo < 5)
                                {
                                    draw1[undo] = shapeToRT();
                                    undo++;
                                    undone++;
                                }
                                else
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        draw1[i] = draw1[i + 1];
                                    }
                                    draw1[4] = shapeToRT();
                                }
                            }
                            // LB undoes while more than the first entry exists. RB redoes while
                            // undo ≤ undone, and any exception from Redo is swallowed.
                            if (players[0].player1.Buttons.LeftShoulder == ButtonState.Pressed && pressedLB == false)
                            {
                                pressedLB = true;
                                if (undo > 1)
                                {
                                    drawing1 = Undo();
                                }
                            }
                            if (players[0].player1.Buttons.RightShoulder == ButtonState.Pressed && pressedRB == false)
                            {
                                pressedRB = true;
                                if (undo <= undone)
                                {
                                    try
                                    {
                                        drawing1 = Redo();
                                    }
                                    catch { }
                                }
                            }
                            if (players[0].player1.Buttons.LeftShoulder == ButtonState.Released)
                            {
                                pressedLB = false;
                            }
                            if (players[0].player1.Buttons.RightShoulder == ButtonState.Released)
                            {
                                pressedRB = false;
                            }
                        }
                        // Start opens the editor menu, state 11.
                        if (players[0].player1.Buttons.Start == ButtonState.Pressed && pressedStart == false)
                        {
                            pressedStart = true;
                            state = 11;
                        }
                    }
                }
                // Editor menu, by select: 0 goes back to drawing; 1 asks to start a new level
                // (dialog 3); 2 opens the name and leave dialog (dialog 4). Start or B also go
                // back to drawing.
                if (state == 11)
                {
                    if (players[0].player1.Buttons.A == ButtonState.Pressed && pressedA == false)
                    {

                        soundBank.PlayCue("ding");
                        pressedA = true;
                        if (select == 0)
                        {
                            state = 10;
                        }
                        if (select == 1)
                        {
                            state = 3;
                            confirmOpt = 3;
                        }
                        if (select == 2)
                        {
                            state = 3;
                            confirmOpt = 4;
                        }
                    }
                    if (players[0].player1.Buttons.Start == ButtonState.Pressed && pressedStart == false)
                    {
                        pressedStart = true;
                        state = 10;
                    }
                    if (players[0].player1.Buttons.B == ButtonState.Pressed && pressedB == false)
                    {
                        pressedB = true;
                        state = 10;
                    }
                }
            }
            // Rumble is cut on all four pads outside play. In play, each car's vibr is capped at
            // 1, sent to its own pad, and then lowered by 0.02 per frame, so a full shake fades in
            // 50 frames.
            if (state != 1)
            {
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
                GamePad.SetVibration(PlayerIndex.Two, 0, 0);
                GamePad.SetVibration(PlayerIndex.Three, 0, 0);
                GamePad.SetVibration(PlayerIndex.Four, 0, 0);
            }
            else
            {
                if (players[0].vibr > 1) { players[0].vibr = 1; }
                if (pad == 1) { GamePad.SetVibration(PlayerIndex.One, players[0].vibr, players[0].vibr); }
                if (pad == 2) { GamePad.SetVibration(PlayerIndex.Two, players[0].vibr, players[0].vibr); }
                if (pad == 3) { GamePad.SetVibration(PlayerIndex.Three, players[0].vibr, players[0].vibr); }
                if (pad == 4) { GamePad.SetVibration(PlayerIndex.Four, players[0].vibr, players[0].vibr); }

                if (players[0].vibr > 0.02f)
                {
                    players[0].vibr -= 0.02f;
                }
                else
                {
                    players[0].vibr = 0;
                }
                if (numPlayers == 2)
                {
                    if (players[1].vibr > 1) { players[1].vibr = 1; }
                    if (pad2 == 1) { GamePad.SetVibration(PlayerIndex.One, players[1].vibr, players[1].vibr); }
                    if (pad2 == 2) { GamePad.SetVibration(PlayerIndex.Two, players[1].vibr, players[1].vibr); }
                    if (pad2 == 3) { GamePad.SetVibration(PlayerIndex.Three, players[1].vibr, players[1].vibr); }
                    if (pad2 == 4) { GamePad.SetVibration(PlayerIndex.Four, players[1].vibr, players[1].vibr); }
                    if (players[1].vibr > 0.02f)
                    {
                        players[1].vibr -= 0.02f;
                    }
                    else
                    {
                        players[1].vibr = 0;
                    }
                }
            }

            // engine.Update runs every frame, whatever the state.
            engine.Update();

            // The base update runs last, after every state above has finished for this frame.
            base.Update(gameTime);
        }
    }
}
