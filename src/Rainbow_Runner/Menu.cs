/*
 * Runs the title screen as a per-frame state machine: a logo intro fades in and out, a prompt
 * waits for A or Start on any of four gamepads, then black side curtains open, the title and the
 * current menu panel slide in from the right, and a particle pointer follows the selected row.
 * Update advances these phases in order and, once the panel has settled, hands control to
 * CheckInput, which moves the selection, changes options in ToolSet, and either switches screens
 * through ShiftMenu or starts play through StartGame. Load must run before Update or Draw, and
 * particle_menuPointer must be assigned before the first panel settles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rainbow_Runner
{

	/// <summary>
	/// Screens are identified by screenIndex codes: 0 main, 1 game mode, 7 difficulty, 2 scores, 3
	/// options, 4 gameplay options, 5 controller options, 6 volume, 8 credits. These codes are not
	/// the same as the indexes into menuSpriteArray.
	/// </summary>
	class Menu
		{
		#region Variables

		//Sprites
		Sprite titleSprite;
		/// <summary>
		/// Moves in step with titleSprite during the ease-in, so both reach the same target X.
		/// </summary>
		Sprite titleRunnerSprite;
		Sprite titleMenuRunnerSprite;
		/// <summary>
		/// Always refers to one entry of menuSpriteArray, the panel for the current screen.
		/// ShiftMenu swaps it, and every position change goes to that shared sprite.
		/// </summary>
		Sprite titleMenuSprite;
		/// <summary>
		/// Panels by index: 0 main, 1 play, 2 difficulty, 3 scores, 4 options, 5 credits, 6
		/// gameplay, 7 controller, 8 volume. Screen 7 uses panel 2, and screen 8 uses panel 5.
		/// </summary>
		Sprite [] menuSpriteArray;
		
		//Particle System
		public MenuPointer particle_menuPointer;
		
		/// <summary>
		/// Created eagerly but filled lazily: scores are loaded the first time a panel settles, or
		/// when Scores or Options is entered, and only if ToolSet.DataLoaded is false and the game
		/// is not in trial mode.
		/// </summary>
		public HighScoreTable highScoreTable = new HighScoreTable();
		
		/// <summary>
		/// Seven entries drawn on the credits screen in two columns by DrawOverlay.
		/// </summary>
		String[] testerList;
	    
	    //Performance
		float titlePosition;
		/// <summary>
		/// Pixels per frame at full speed. The actual step is titleSpeed * titleSpeedMod, and the
		/// multiplier falls by 0.011 each frame from 1 toward -1. From X 1640 the positive phase
		/// lasts about 91 frames and covers roughly 1650 pixels, so the title slightly overshoots X
		/// 70 and drifts back until it snaps into place.
		/// </summary>
		float titleSpeed;
		float titleSpeedMod;
		float menuPosition;
		float menuSpeed;
		/// <summary>
		/// Falls by menuDecayIncrement (0.01335) per frame. At speed 20 the positive phase lasts 75
		/// frames and covers about 759 pixels, which nearly matches the 760-pixel gap between the
		/// start X of 1640 and the target X of 880. The panel therefore settles almost exactly on
		/// target.
		/// </summary>
		float menuSpeedMod;
		
		/// <summary>
		/// Currently highlighted row. It runs from 0 to menuCount inclusive: the main menu's
		/// menuCount of 4 gives five rows, Play through Exit.
		/// </summary>
		int menuIndex;
		int menuCount;
		/// <summary>
		/// One of the screen codes listed on the class. It indexes menuMemory and selects the
		/// branches in CheckInput and DrawOverlay.
		/// </summary>
		int screenIndex;
		
		/// <summary>
		/// Becomes true only when the current panel has settled. It gates the pointer and all of
		/// CheckInput, and ShiftMenu clears it each time the screen changes.
		/// </summary>
		bool canSelect;
		bool titleInPosition;
		
		float pointerSpeed = 5;
		/// <summary>
		/// The pointer Y is 359 + 40 * (menuIndex + 3 - menuCount). For the main menu (menuCount 4,
		/// row 0) that is 319; for difficulty (menuCount 5, row 0) it is 279. Each panel's Y offset
		/// is 40 * (3 - menuCount), so row 0 lines up with the panel. The controller screen is the
		/// exception, with an offset of -240.
		/// </summary>
		Vector2 pointerPositionCurrent;
		Vector2 pointerPositionTarget;
		
		/// <summary>
		/// Set by PressStart. It switches Update from the intro branch to the menu branch and makes
		/// Draw render the title and menu sprites.
		/// </summary>
		bool gameBegun;

		//Effects Textures
		Texture2D blackTexture;
		/// <summary>
		/// The left and right curtains are each rectangleShiftIndex wide. That value starts at half
		/// the view width, so together they cover the screen, and after start it shrinks by 25 per
		/// frame to open them.
		/// </summary>
		Rectangle blackRectangleL;
		Rectangle blackRectangleR;
		Rectangle blackFadeStart;
		
		//Onscreen Rectangle Size
		int rectangleShiftIndex;
		
		///----------------------------Logo Variables
		Texture2D logoTexture;
		/// <summary>
		/// The three fade rectangles are placed relative to logoLocation, so moving the logo in
		/// Reset also moves its masks.
		/// </summary>
		Vector2 logoLocation;
		Rectangle blackLogoFade1;
		Rectangle blackLogoFade2;
		Rectangle blackLogoFade3;
		/// <summary>
		/// Rises to 1 by 0.03 per frame (about 34 frames) while the black masks over the logo fade
		/// out. After logoShown it falls by 0.1 per frame and becomes the logo's own fade-out.
		/// </summary>
		float logoTransparency;
		/// <summary>
		/// Starts rising by 0.02 per frame only after logoTransparency reaches 1, and it uncovers
		/// the third mask strip. A or Start can shorten the logo only once this value reaches 0.94.
		/// </summary>
		float logoTransparency2;
		/// <summary>
		/// Frames the fully revealed logo stays up: 250, or cut to 5 by a button press.
		/// </summary>
		int logoTimer = 250;
		/// <summary>
		/// For the first 50 Update calls, only sprite animation runs before Update returns early.
		/// </summary>
		int logoDelay = 50;
		bool logoShown;
		/// <summary>
		/// Last highlighted row for each of the nine screen codes, restored by ShiftMenu. Back
		/// entries zero their screen's slot so that the next visit starts at row 0.
		/// </summary>
		int[] menuMemory;
		
		//Speed of menu decay
		float menuDecayIncrement = 0.01335f;
		
		/// <summary>
		/// After the logo, pressStartDelay counts down from 50. At 9 the prompt is enabled along
		/// with a black flash, and input is accepted only once the delay reaches 0, nine frames
		/// later.
		/// </summary>
		Sprite pressStartSprite;
		bool pressStartDraw;
		int pressStartDelay = 50;
		/// <summary>
		/// Opacity of a full-view black box. It is set to 1 when the prompt appears and fades by
		/// 0.05 per frame, so it takes 20 frames.
		/// </summary>
		float blackBoxTransparency;
		
		/// <summary>
		/// Per-screen shift added to the panel's start position. The ease-in target adds the same X
		/// shift, so the travel distance stays at 760 pixels on every screen.
		/// </summary>
		Vector2 menuOffset;
		
		//Hold detection for title menu volume control
		int holdTimer;
		
		/// <summary>
		/// Updated only in trial mode. It is true on the game mode screen when row 2 or 3 is
		/// highlighted, and Draw then shows the locked-mode text.
		/// </summary>
		bool trialModeTextShow;
		
		/// <summary>
		/// Walks the even indexes 0 to 58 and uses the pair i and i+1 in
		/// ToolSet.bossBulletTrailArray, so that array needs at least 60 entries. After using pair
		/// 58/59 it wraps to 0.
		/// </summary>
		int shiftParticleIndex;
		/// <summary>
		/// Control type captured on entering the controller screen. Leaving with a different value
		/// turns ToolSet.SHOWTUTORIAL back on.
		/// </summary>
		int controlsChangeIndex;
		
		#endregion

		#region Inits

		/// <summary>
		/// Sets global tutorial flags and creates the sprites without loading them. Load must be
		/// called before they can be drawn.
		/// </summary>
		public Menu()
			{
			ToolSet.SHOWTUTORIAL = true;
			ToolSet.TUTORIALINDEX = 0;
			
			//Sprite intialization
			 titleSprite = new Sprite("title_title",		        1,	new Point(1,1),		false);
			 titleRunnerSprite = new Sprite("title_runners",		4,	new Point(2,2),		true);
			 titleMenuRunnerSprite = new Sprite("title_runnerweak", 8,  new Point(4,2),    true);
			 
			 // The sprite at index 0 also starts as titleMenuSprite, so the main menu is the first
			 // panel.
			 menuSpriteArray = new Sprite[9];
			 menuSpriteArray[0]	= new Sprite("title_menu", 						1,		new Point(1,1),		false);
			 menuSpriteArray[1]	= new Sprite("title_menuplay", 					1, 		new Point(1,1),		false);
			 menuSpriteArray[2]	= new Sprite("title_menuplaydifficulty",		1, 		new Point(1,1),		false);
			 menuSpriteArray[3]	= new Sprite("title_menuscores",				1, 		new Point(1,1),		false);
			 menuSpriteArray[4]	= new Sprite("title_menuoptions",				1, 		new Point(1,1),		false);
			 menuSpriteArray[5]	= new Sprite("title_menucredits",				1, 		new Point(1,1),		false);
			 menuSpriteArray[6]	= new Sprite("title_menuoptionsgameplay", 		1, 		new Point(1,1),		false);
			 menuSpriteArray[7]	= new Sprite("title_menuoptionscontroller", 	1, 		new Point(1,1),		false);
			 menuSpriteArray[8]	= new Sprite("title_menuoptionsvolume", 		1, 		new Point(1,1),		false);
			 titleMenuSprite=menuSpriteArray[0];
			 testerList = new String[7];
			 testerList[0] = "Sam Harlow";
			 testerList[1] = "Robin Vale";
			 testerList[2] = "Casey Lund";
			 testerList[3] = "Jordan Pike";
			 testerList[4] = "Taylor Brook";
			 testerList[5] = "Morgan Ash";
			 testerList[6] = "Jamie Frost";
			 pressStartSprite  =    new Sprite("title_pressstart",		        1,	new Point(1,1),		false);
			}
		
		/// <summary>
		/// Loads every sprite and both effect textures through drawManager.Game.Content, sizes the
		/// curtains to the view, then calls Reset to place everything for the ease-in.
		/// </summary>
		public void Load(DrawManager drawManager)
			{
			titleSprite.Load(drawManager);
			titleRunnerSprite.Load(drawManager);
			titleMenuRunnerSprite.Load(drawManager);
			foreach(Sprite tempSprite in menuSpriteArray)
				{
				tempSprite.Load(drawManager);
				}
			pressStartSprite.Load(drawManager);
			this.blackTexture = drawManager.Game.Content.Load<Texture2D>("Textures\\effect\\black");
			this.logoTexture = drawManager.Game.Content.Load<Texture2D>("Textures\\effect\\progpixelgameslogo");
			// Two curtains of half the view width each cover the whole screen, so nothing behind
			// them shows until they open.
			rectangleShiftIndex = ToolSet.viewBounds.Width / 2;
			this.blackFadeStart = new Rectangle(-(ToolSet.viewBounds.Width / 2),-(ToolSet.viewBounds.Height / 2),ToolSet.viewBounds.Width, ToolSet.viewBounds.Height);
			Reset();
			}
		
		/// <summary>
		/// Puts the title and menu back at their start positions and restarts the ease-in on the
		/// main menu. gameBegun, logoShown and the curtain width are left as they are, so calling
		/// this again replays only the slide-in, not the logo or the prompt.
		/// </summary>
		public void Reset()
			{
			
			//Character placement
			if(ToolSet.LEVEL != null)
				ToolSet.LEVEL.ForceCheckMusic();
			// Title pieces start at X 1640 and slide left to titlePosition. The menu pieces start
			// at the same X and slide to menuPosition.
			titleSprite.position = new Vector2(1640, 405);
			titleRunnerSprite.position = new Vector2(1640, 480);
			titleMenuRunnerSprite.position = new Vector2(1705, 515);
			pressStartSprite.position = new Vector2(359, 332);
			this.logoLocation = new Vector2(416, 296);
			this.blackLogoFade1 = new Rectangle((int)logoLocation.X,(int)logoLocation.Y,175,128);
			this.blackLogoFade2 = new Rectangle((int)logoLocation.X + 265,(int)logoLocation.Y,200,128);
			this.blackLogoFade3 = new Rectangle((int)logoLocation.X + 225,(int)logoLocation.Y + 75,200,40);
			titleMenuSprite.position = new Vector2(1640, 340);
			foreach(Sprite tempSprite in menuSpriteArray)
				{
				tempSprite.position.X = 1640;
				tempSprite.position.Y = 340;
				}
			titleMenuSprite = menuSpriteArray[0];
			// A new array clears every remembered row.
			menuMemory = new int[9];
	
			// Must match the main menu entry in ShiftMenu: four as the highest row index, with
			// offset -40, which is 40 * (3 - 4).
			menuCount = 4;
			menuOffset = new Vector2(0,-40);
			titleMenuSprite.position = titleMenuSprite.position + menuOffset;
			
			//Ease-in parameters
			
			canSelect = false;
			titlePosition = 70;
			titleSpeed = 36;
			titleSpeedMod = 1;
			menuPosition = 880;
			menuSpeed = 20;
			menuSpeedMod = 1;
			screenIndex = 0;
			menuIndex = 0;
			titleInPosition = false;
			
			}

		#endregion

		#region General Methods

		//Called when 'Press Start' is pressed
		private void PressStart()
			{
			// The signed-in gamer for the pad that pressed Start may be null. Purchase and Draw
			// both check for that.
			ToolSet.gamer = Gamer.SignedInGamers[ToolSet.controllerIndex];
			SoundManager.Play(2);
			SoundManager.CheckBGM(0);
			blackBoxTransparency = 0;
			gameBegun = true;
			ToolSet.ShakeScreen();
			}

		/// <summary>
		/// Each frame: refresh the trial-mode hint, rebuild the curtains, animate the sprites, wait
		/// out logoDelay, then run either the intro branch or the menu branch. The menu branch
		/// chains curtain opening, title ease-in, menu ease-in, pointer movement and finally
		/// CheckInput.
		/// </summary>
		public void Update(GameTime gameTime, DrawManager drawManager)
			{
			//Check to see if we're in trial mode, and if we are, check if the user is trying to access one of the game modes locked by trial mode.
			if(Guide.IsTrialMode == true)
				{
				// Rows 2 and 3 of the game mode screen are the modes CheckInput sends to Purchase
				// in trial mode.
				if(screenIndex == 1)
					{
					if(menuIndex > 1 && menuIndex < 4)
						{
						trialModeTextShow = true;
						}
					else
						{
						trialModeTextShow = false;
						}
						
					}
				else
					{
					trialModeTextShow = false;
					}
				}
				
			//Focusing of the black rectangles
			if(rectangleShiftIndex != 0)
				{
				// Rebuilt only while the width is non-zero. Draw paints these rectangles every
				// frame.
				this.blackRectangleL = new Rectangle(0,0,this.rectangleShiftIndex, ToolSet.viewBounds.Height);
				this.blackRectangleR = new Rectangle(ToolSet.viewBounds.Width-this.rectangleShiftIndex,0,this.rectangleShiftIndex, ToolSet.viewBounds.Height);
				}
			
			/// Sprite Updates
			if(!titleInPosition)
				{
				// The title sprite stops animating once it is in position. Both runner sprites
				// keep animating.
				titleSprite.Update(gameTime);
				}
			titleRunnerSprite.Update(gameTime);
			titleMenuRunnerSprite.Update(gameTime);
			if(!gameBegun)
				{pressStartSprite.Update(gameTime);}
									
			//Check whether the user can input yet
			if(logoDelay != 0)
				{
				logoDelay--;
				return;
				}
			
			// The intro branch runs until PressStart sets gameBegun.
			if(!gameBegun)
				{
				
				/// Logo Fades In/Out
				if(!logoShown)
					{
					// First phase: raise logoTransparency to 1. Second phase: raise
					// logoTransparency2 and count down logoTimer. Once logoTimer reaches 0,
					// logoShown switches to the fade-out phase.
					if(this.logoTransparency < 1)
						{
						logoTransparency += 0.03f;
						}
					else
						{
						logoTransparency = 1;
						if(logoTransparency2 < 1)
							{
							logoTransparency2 += 0.02f;
							}
						// A newly pressed A or Start only shortens the remaining hold to 5 frames.
						// It never lengthens it.
						if(logoTransparency2 >= 0.94f)
							{
							if(ToolSet.pgps.IsButtonUp(Buttons.A) && ToolSet.gps.IsButtonDown(Buttons.A) || ToolSet.pgps.IsButtonUp(Buttons.Start) && ToolSet.gps.IsButtonDown(Buttons.Start))
								{
								if(this.logoTimer > 5)
									this.logoTimer = 5;
								}
							}
						if(logoTimer > 0)
							logoTimer--;
						else
							logoShown = true;
						}
					}
				else
					{
					// The logo fades out over about 10 frames while the prompt countdown runs in
					// parallel.
					if(logoTransparency > 0)
						{
						logoTransparency -= 0.1f;
						}
					if(pressStartDelay > 0)
						pressStartDelay--;
					else
						pressStartDelay = 0;
						
					// pressStartDraw latches, so the flash is triggered once. The check against 10
					// lets the flash begin nine frames before input opens.
					if(pressStartDelay < 10 && pressStartDraw == false)
						{
						this.blackBoxTransparency = 1;
						pressStartDraw = true;
						}
					}
				
					// Runs during the whole intro, so the flash set above fades out whether or not
					// the logo is still visible.
					if(this.blackBoxTransparency > 0)
						this.blackBoxTransparency-= 0.05f;
					else
						this.blackBoxTransparency = 0;
				
					// Polls the four pads directly with GamePad.GetState rather than by edge. The
					// first pad holding A or Start becomes ToolSet.controllerIndex, and the return
					// ends the frame right after PressStart.
					if(pressStartDraw == true && this.pressStartDelay == 0)
						{
						/// Start Pressing
						for(PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
							{
							if(GamePad.GetState( i ).Buttons.Start == ButtonState.Pressed || GamePad.GetState( i ).Buttons.A == ButtonState.Pressed)
								{
								ToolSet.controllerIndex = i;
								PressStart();
								return;
								}
							}
						}
					
				}
			else
				{
				// Shrinks both curtains by 25 pixels per frame and emits a column of trail
				// particles every 20 pixels along each curtain's inner edge.
				if(rectangleShiftIndex > 0)
					{
					rectangleShiftIndex -= 25;
					// The loop runs from 0 to the view height inclusive. For a height of 720 that
					// gives 37 rows, each emitting a particle on both sides.
					for(int i = 0; i <= ToolSet.viewBounds.Height; i+= 20)
					{
						ToolSet.bossBulletTrailArray[shiftParticleIndex].AddParticles(new Vector2(this.blackRectangleL.Right,i));
						ToolSet.bossBulletTrailArray[shiftParticleIndex + 1].AddParticles(new Vector2(this.blackRectangleR.Left,i));
						
						if(shiftParticleIndex < 58)
							{
							shiftParticleIndex+= 2;
							}
						else
							{
							shiftParticleIndex = 0;
							}
					}
					}
				
				/// Title Sprite Ease-In
				if(!titleInPosition)
					{
					// The step is computed before the multiplier decays. A negative multiplier
					// makes the subtraction below move the sprite right again.
					float titleOffset = titleSpeed * titleSpeedMod;
					if(titleSpeedMod > -1)
						titleSpeedMod -= 0.011f;
						
					// A or Start skips straight to the target. Otherwise the title snaps only
					// while moving back right, when the next step would carry it past
					// titlePosition.
					if(ToolSet.pgps.IsButtonUp(Buttons.Start) && ToolSet.gps.IsButtonDown(Buttons.Start) || ToolSet.pgps.IsButtonUp(Buttons.A) && ToolSet.gps.IsButtonDown(Buttons.A) || titleSpeedMod < 0 && titleSprite.position.X > titlePosition + titleOffset)
						{
						titleSprite.position.X = titlePosition;
						titleRunnerSprite.position.X = titlePosition;
						titleInPosition = true;
						}
					else if(titleSpeedMod > 0 | titleSprite.position.X != titlePosition)
						{
						titleSprite.position.X -= titleOffset;
						titleRunnerSprite.position.X -= titleOffset;
						
						}
					}
				
				///Menu Ease-In
				if(titleInPosition)
					{
					// This local shadows the menuOffset field. The field is reached through
					// this.menuOffset in the lines below.
					float menuOffset = menuSpeed * menuSpeedMod;
					if(menuSpeedMod > -1)
						menuSpeedMod -= menuDecayIncrement;
					
					// Snaps when the next return step would pass the target. The runner is placed
					// 65 pixels to the right of menuPosition and ignores menuOffset.
					if(menuSpeedMod < 0 && titleMenuSprite.position.X > menuPosition + this.menuOffset.X + menuOffset)
						{
						titleMenuSprite.position.X = menuPosition + this.menuOffset.X;
						titleMenuRunnerSprite.position.X = menuPosition + 65;
						// Runs once per settle, because ShiftMenu clears canSelect each time the
						// screen changes.
						if(!canSelect)
							{
							if(!ToolSet.DataLoaded && Guide.IsTrialMode == false)
								{
								highScoreTable.LoadHighScores();
								}
							canSelect = true;
							// The pointer starts directly on the remembered row instead of sliding
							// there from its previous screen's position.
							pointerPositionCurrent = new Vector2(1000,359 + (40 * (menuIndex + (3-menuCount))));
							}
						}
					else if(menuSpeedMod > 0 | titleMenuSprite.position.X != menuPosition + this.menuOffset.X)
						{
						titleMenuSprite.position.X -= menuOffset;
						titleMenuRunnerSprite.position.X -= menuOffset;
						}
					}
				
				/// Rainbow Pointer Manipulation
				if(canSelect)
					{
					// Emits one particle per frame at the pointer's current position.
					particle_menuPointer.AddParticles(pointerPositionCurrent);
					pointerPositionTarget = new Vector2(1000,359 + (40 * (menuIndex + (3-menuCount))));
					// Moves 5 pixels per frame toward the highlighted row and snaps once within 5
					// pixels. Rows are 40 pixels apart, so one row takes 8 frames.
					if(pointerPositionCurrent.Y < pointerPositionTarget.Y - pointerSpeed)
						{
						pointerPositionCurrent.Y += pointerSpeed;
						}
					else if(pointerPositionCurrent.Y > pointerPositionTarget.Y + pointerSpeed)
						{
						pointerPositionCurrent.Y -= pointerSpeed;
						}
					else
						{
						pointerPositionCurrent.Y = pointerPositionTarget.Y;
						}
					// Input is read only after the panel and pointer have been updated, and only
					// while canSelect is true.
					CheckInput(drawManager);
				
					}	
				}
			}
		
		/// Handles transitions between menus
		void ShiftMenu(int shiftIndex)
			{
			// Switches to screen shiftIndex. It bursts particles over the current panel and runner
			// while they are still in place, resets every panel to the start X, restores the
			// remembered row, and picks the new panel, offset and highest row. The title keeps its
			// position; only the menu eases in again, because menuSpeedMod is reset to 1 and
			// canSelect is cleared.
			ToolSet.ShakeScreen();
			
			Vector2 seedVector = Vector2.Zero;
			for(int i = 0; i < 15; i++)
				{
				seedVector.X = ToolSet.rnd.Next((int)titleMenuSprite.position.X,(int)titleMenuSprite.position.X + titleMenuSprite.frame.Width);
				seedVector.Y = ToolSet.rnd.Next((int)titleMenuSprite.position.Y,(int)titleMenuSprite.position.Y + titleMenuSprite.frame.Height);
				ToolSet.menuPixelExplosion.AddParticles(seedVector);
				}
			for(int i = 0; i < 1; i++)
				{
				seedVector.X = ToolSet.rnd.Next((int)titleMenuRunnerSprite.position.X,(int)titleMenuRunnerSprite.position.X + titleMenuRunnerSprite.frame.Width);
				seedVector.Y = ToolSet.rnd.Next((int)titleMenuRunnerSprite.position.Y,(int)titleMenuRunnerSprite.position.Y + titleMenuRunnerSprite.frame.Height);
				ToolSet.menuPixelExplosion.AddParticles(seedVector);
				}
			// Every panel is reset, not only the current one, so any panel chosen below starts
			// from 1640, 340 before its offset is added.
			titleMenuSprite.position = new Vector2(1640, 340);
			foreach(Sprite tempSprite in menuSpriteArray)
				{
				tempSprite.position.X = 1640;
				tempSprite.position.Y = 340;
				}
			
			titleMenuRunnerSprite.position = new Vector2(1705, 515);
			screenIndex = shiftIndex;
			canSelect = false;
			menuSpeedMod = 1;
			// Read before the switch so that the row restored is the one remembered for the new
			// screen.
			menuIndex = menuMemory[screenIndex];
			
			switch(screenIndex)
				{
				case 0://Main Menu
					titleMenuSprite = menuSpriteArray[0];
					menuOffset.X = 0;
					menuOffset.Y = -40;
					menuCount = 4;
					break;
				case 1://Choose Game Mode
					titleMenuSprite = menuSpriteArray[1];
					menuOffset.X = 0;
					menuOffset.Y = -40;
					menuCount = 4;
					break;
				case 7://Choose Difficulty and Start Game
					titleMenuSprite = menuSpriteArray[2];
					menuOffset.X = 0;
					menuOffset.Y = -80;
					menuCount = 5;
					break;
				// In trial mode the scores screen reuses the credits panel with a single row, and
				// any A press on it goes back.
				case 2:// Scores 
					if(Guide.IsTrialMode == false)
						{
						titleMenuSprite = menuSpriteArray[3];
						menuOffset.X = 0;
						menuOffset.Y = 40;
						menuCount = 2;
						highScoreTable.SetTableTitle();
						}
					else
						{
						titleMenuSprite = menuSpriteArray[5];
						menuOffset.X = 0;
						menuOffset.Y = 120;
						menuCount = 0;
						}
					break;
				case 3://Options Screen 1
					titleMenuSprite = menuSpriteArray[4];
					menuOffset.X = 0;
					menuOffset.Y = 0;
					menuCount = 3;
					break;
				case 4://Gameplay Options
					titleMenuSprite = menuSpriteArray[6];
					menuOffset.X = 0;
					menuOffset.Y = 40;
					menuCount = 2;
					break;
				case 5://Controls Options
					titleMenuSprite = menuSpriteArray[7];
					menuOffset.X = -80;
					menuOffset.Y = -240;
					menuCount = 2;
					break;
				case 6://Volume Options
					titleMenuSprite = menuSpriteArray[8];
					menuOffset.X = 0;
					menuOffset.Y = 40;
					menuCount = 2;
					break;
				case 8://Credits
					titleMenuSprite = menuSpriteArray[5];
					menuOffset.X = 0;
					menuOffset.Y = 120;
					menuCount = 0;
					break;
				// An unknown code clears the offset but keeps the previous panel and menuCount.
				default:
					menuOffset = Vector2.Zero;
					break;
				}
			// The offset is applied once here, to the start position. The ease-in in Update adds
			// offset.X to the target as well.
			titleMenuSprite.position = titleMenuSprite.position + menuOffset;
			
		
			}
		
		
		/// <summary>
		/// Called from the difficulty screen after ToolSet.DIFFICULTY is set. It bursts particles
		/// over all four menu sprites, resets run parameters for the chosen ToolSet.GAMETYPE
		/// through ToolSet.LEVEL, and switches the game state to Running.
		/// </summary>
		void StartGame(DrawManager drawManager)
			{
			ToolSet.ShakeScreen();
			Vector2 seedVector = Vector2.Zero;
			SoundManager.Play(2);
			
			for(int i = 0; i < 12; i++)
				{
				seedVector.X = ToolSet.rnd.Next((int)titleMenuSprite.position.X,(int)titleMenuSprite.position.X + titleMenuSprite.frame.Width);
				seedVector.Y = ToolSet.rnd.Next((int)titleMenuSprite.position.Y,(int)titleMenuSprite.position.Y + titleMenuSprite.frame.Height);
				ToolSet.menuPixelExplosion.AddParticles(seedVector);
				}
			for(int i = 0; i < 5; i++)
				{
				seedVector.X = ToolSet.rnd.Next((int)titleRunnerSprite.position.X,(int)titleRunnerSprite.position.X + titleRunnerSprite.frame.Width);
				seedVector.Y = ToolSet.rnd.Next((int)titleRunnerSprite.position.Y,(int)titleRunnerSprite.position.Y + titleRunnerSprite.frame.Height);
				ToolSet.menuPixelExplosion.AddParticles(seedVector);
				}
			for(int i = 0; i < 12; i++)
				{
				seedVector.X = ToolSet.rnd.Next((int)titleSprite.position.X,(int)titleSprite.position.X + titleSprite.frame.Width);
				seedVector.Y = ToolSet.rnd.Next((int)titleSprite.position.Y,(int)titleSprite.position.Y + titleSprite.frame.Height);
				ToolSet.menuPixelExplosion.AddParticles(seedVector);
				}
			for(int i = 0; i < 1; i++)
				{
				seedVector.X = ToolSet.rnd.Next((int)titleMenuRunnerSprite.position.X,(int)titleMenuRunnerSprite.position.X + titleMenuRunnerSprite.frame.Width);
				seedVector.Y = ToolSet.rnd.Next((int)titleMenuRunnerSprite.position.Y,(int)titleMenuRunnerSprite.position.Y + titleMenuRunnerSprite.frame.Height);
				ToolSet.menuPixelExplosion.AddParticles(seedVector);
				}

			// Arcade starts from stage 0 with two fewer lives than the maximum.
			if(ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
				{
				ToolSet.PARAM_EXP = 0;
				ToolSet.PARAM_LEVEL = 0;

				ToolSet.PARAM_LIVES = ToolSet.PARAM_MAXLIVES - 2;
				ToolSet.STAGENUMBER = 0;
				ToolSet.LEVEL.ResetAll(0);
				ToolSet.LEVEL.SetStage();
				}
			else if(ToolSet.GAMETYPE == ToolSet.GameType.ENDLESS || ToolSet.GAMETYPE == ToolSet.GameType.WALLRUN)
				{
				ToolSet.PARAM_EXP = 0;
				ToolSet.PARAM_LEVEL = 0;
				
				// Endless and wall-run games get a single life, and STAGENUMBER is left as it was.
				ToolSet.PARAM_LIVES = 1;
				ToolSet.LEVEL.ResetAll(0);
				ToolSet.LEVEL.SetStage();
				}
			else if(ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH)
				{
				ToolSet.PARAM_EXP = 0;
				ToolSet.PARAM_LEVEL = 0;
				// Boss rush starts at stage 1 with 99 lives.
				ToolSet.PARAM_LIVES = 99;
				ToolSet.STAGENUMBER = 1;
				ToolSet.LEVEL.ResetAll(0);
				ToolSet.LEVEL.SetStage();
				}
			
			// The menu's own state is left untouched here. Calling Reset is what brings the
			// slide-in back later.
			ToolSet.gameState = ToolSet.GameState.Running;
			}
		
		public void Purchase()
			{
			// Re-reads the gamer for the controller that pressed Start, since the sign-in state
			// may have changed since then.
			ToolSet.gamer = Gamer.SignedInGamers[ToolSet.controllerIndex];
			
			// Opens the marketplace only for a non-guest gamer signed in to Live. A null gamer
			// gets the sign-in guide instead. A gamer who is signed in but not to Live, or who is
			// a guest, gets neither.
			if(ToolSet.gamer != null)
				{
				if(ToolSet.gamer.IsSignedInToLive == true && ToolSet.gamer.IsGuest == false)
					{
					Guide.ShowMarketplace(ToolSet.controllerIndex);
					return;
					}
				}
			else
				{
				// One sign-in pane, limited to online profiles.
				Guide.ShowSignIn(1,true);
				 }
			
			}
		
		/// <summary>
		/// A button counts as newly pressed when it is up in ToolSet.pgps and down in ToolSet.gps.
		/// A stick counts once when it crosses 0.5 in either direction. Down is tested on its own,
		/// but up, left and right form one chain, so an up press in the same frame blocks left and
		/// right.
		/// </summary>
		public void CheckInput(DrawManager drawManager)
			{
			///Menu scrolling and option change using buttons
			if(ToolSet.pgps.IsButtonUp(Buttons.DPadDown) && ToolSet.gps.IsButtonDown(Buttons.DPadDown) || ToolSet.gps.ThumbSticks.Left.Y < -0.50f && ToolSet.pgps.ThumbSticks.Left.Y >= -0.50f)
				{
				// menuIndex never exceeds menuCount. Each move saves the row for this screen and
				// resets the hold counter.
				if(menuIndex < menuCount)
					{
					menuIndex++;
					menuMemory[screenIndex] = menuIndex;
					SoundManager.Play(1);
					holdTimer = 0;
					}
				}
			// menuIndex never goes below 0. As with down, each move is saved to menuMemory.
			if(ToolSet.pgps.IsButtonUp(Buttons.DPadUp) && ToolSet.gps.IsButtonDown(Buttons.DPadUp) || ToolSet.gps.ThumbSticks.Left.Y > 0.50f && ToolSet.pgps.ThumbSticks.Left.Y <= 0.50f)
				{
				if(menuIndex > 0)
					{
					menuIndex--;
					menuMemory[screenIndex] = menuIndex;
					SoundManager.Play(1);
					holdTimer = 0;
					}
				}
			else if(ToolSet.pgps.IsButtonUp(Buttons.DPadLeft) && ToolSet.gps.IsButtonDown(Buttons.DPadLeft) || ToolSet.gps.ThumbSticks.Left.X < -0.50f && ToolSet.pgps.ThumbSticks.Left.X >= -0.50f)
				{
				// Left steps an option backward, wrapping at the ends. Toggles behave the same in
				// both directions.
				switch(screenIndex)
					{
					case 2:///Scores
						if(Guide.IsTrialMode == false)
							{
							// Display mode wraps over 0 to 3 and difficulty over 0 to 4. Resetting
							// displayIterationTimer and calling SetTableTitle refresh the table
							// for the new selection.
							switch (menuIndex)
								{
								case 0:
									if(highScoreTable.displayModeIndex > 0) {highScoreTable.displayModeIndex--;}
									else{highScoreTable.displayModeIndex = 3;}
									highScoreTable.displayIterationTimer = 0;
									SoundManager.Play(0);
									break;
								case 1:
									if(highScoreTable.displayDifficultyIndex > 0) {highScoreTable.displayDifficultyIndex--;}
									else{highScoreTable.displayDifficultyIndex = 4;}
									highScoreTable.displayIterationTimer = 0;
									SoundManager.Play(0);
									break;
								default:
									break;
								}
							highScoreTable.SetTableTitle();
							}
						break;
					case 4://Gameplay options menu
						switch (menuIndex)
							{
							case 0:
								// The vibration demo is played while the option is still on, just
								// before it is switched off.
								if(ToolSet.OPTION_VIBRATION)
									{
									SoundManager.Play(0);
									ToolSet.VibrationDemo();
									ToolSet.OPTION_VIBRATION = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_VIBRATION = true;
									}
								break;
							case 1:
								if(ToolSet.OPTION_SHAKING)
									{
									SoundManager.Play(0);
									ToolSet.ShakeScreenDemo();
									ToolSet.OPTION_SHAKING = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SHAKING = true;
									}
								break;
							default:
								break;
							}
						break;
					case 5://Controller Options
						switch (menuIndex)
							{
							case 0:
								// Control type cycles 3, 2, 1, then back to 3.
								if(ToolSet.OPTION_CONTROLTYPE > 1)
									{
									SoundManager.Play(0);
									ToolSet.OPTION_CONTROLTYPE--;
									}
									else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_CONTROLTYPE=3;
									}
								break;
							case 1:
								if(ToolSet.OPTION_SOUTHPAW)
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SOUTHPAW = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SOUTHPAW = true;
									}
								break;
							default:
								break;
							}
						break;
					case 6:// Volume option
						switch (menuIndex)
							{
							case 0:
								// Steps by 0.01 and clamps at 0. Music changes silently, while an
								// effects change plays sound 1 so the new level can be heard.
								if(ToolSet.musicVolume > 0.01f)
									{ToolSet.musicVolume -= 0.01f;}
								else
									{ToolSet.musicVolume = 0f;}
								break;
							case 1:
								if(ToolSet.effectsVolume > 0.01f)
					                {
									ToolSet.effectsVolume -= 0.01f;
									SoundManager.Play(1);
									}
								else
									{ToolSet.effectsVolume = 0f;}
								break;
							default:
								break;
							}
						break;
					default:
						
						break;
					
					}
				}
			else if(ToolSet.pgps.IsButtonUp(Buttons.DPadRight) && ToolSet.gps.IsButtonDown(Buttons.DPadRight) || ToolSet.gps.ThumbSticks.Left.X > 0.50f && ToolSet.pgps.ThumbSticks.Left.X <= 0.50f)
				{
				// Mirror of the left branch: forward steps with wraparound, toggles, and volume
				// steps clamped at 1.
				switch(screenIndex)
					{
					case 2:///Scores
						if(Guide.IsTrialMode == false)
							{
							switch (menuIndex)
								{
								case 0:
									if(highScoreTable.displayModeIndex < 3) {highScoreTable.displayModeIndex++;}
									else{highScoreTable.displayModeIndex = 0;}
									highScoreTable.displayIterationTimer = 0;
									SoundManager.Play(0);
									break;
								case 1:
									if(highScoreTable.displayDifficultyIndex < 4) {highScoreTable.displayDifficultyIndex++;}
									else{highScoreTable.displayDifficultyIndex = 0;}
									highScoreTable.displayIterationTimer = 0;
									SoundManager.Play(0);
									break;
								default:
									break;
								}
							highScoreTable.SetTableTitle();
							}
						break;
					case 4://Gameplay options menu
						switch (menuIndex)
							{
							case 0:
								if(ToolSet.OPTION_VIBRATION)
									{
									SoundManager.Play(0);
									ToolSet.VibrationDemo();
									ToolSet.OPTION_VIBRATION = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_VIBRATION = true;
									}
								break;
							case 1:
								if(ToolSet.OPTION_SHAKING)
									{
									SoundManager.Play(0);
									ToolSet.ShakeScreenDemo();
									ToolSet.OPTION_SHAKING = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SHAKING = true;
									}
								break;
							default:
								break;
							}
						break;
					case 5://Controller Options
						switch (menuIndex)
							{
							case 0:
								if(ToolSet.OPTION_CONTROLTYPE < 3)
									{
									SoundManager.Play(0);
									ToolSet.OPTION_CONTROLTYPE++;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_CONTROLTYPE=1;
									}
								break;
							case 1:
								if(ToolSet.OPTION_SOUTHPAW)
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SOUTHPAW = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SOUTHPAW = true;
									}
								break;
							default:
								break;
							}
						break;
					case 6:// Volume option
						switch (menuIndex)
							{
							case 0:
								if(ToolSet.musicVolume < 0.99f)
					                {ToolSet.musicVolume += 0.01f;}
								else
									{ToolSet.musicVolume = 1f;}
								break;
							case 1:
								if(ToolSet.effectsVolume < 0.99f)
					                {
									SoundManager.Play(1);
					                ToolSet.effectsVolume += 0.01f;
									}
								else
					                {
									ToolSet.effectsVolume = 1f;
					                }
								break;
							default:
								break;
							}
						break;
					default:
						
						break;
					
					}
				}
				
			//Volume Control with Menu Hold
			if(ToolSet.gps.IsButtonDown(Buttons.DPadLeft) || ToolSet.gps.ThumbSticks.Left.X < -0.50f)
				{
				// Only the volume screen repeats while held. holdTimer counts held frames, and
				// after 30 frames a step is applied every third frame. Holding for 60 frames gives
				// one step from the edge press plus steps at frames 33, 36, up to 60: 11 steps in
				// total.
				switch(screenIndex)
					{
					case 6:
						holdTimer++;
						switch (menuIndex)
							{
							case 0:
								// The clamp and the sound here match the single-step volume code
								// above.
								if(holdTimer > 30 && holdTimer % 3 == 0)
									{
									if(ToolSet.musicVolume > 0.01f)
										{ToolSet.musicVolume -= 0.01f;}
									else
										{ToolSet.musicVolume = 0f;}
									}
								break;
							case 1:
								if(holdTimer > 30 && holdTimer % 3 == 0)
									{
									if(ToolSet.effectsVolume > 0.01f)
										{
										ToolSet.effectsVolume -= 0.01f;
										SoundManager.Play(1);
										}
										else
											{ToolSet.effectsVolume = 0f;}
									}
								break;
							default:
								break;
							}
						break;
					default:
						break;
					}
				}
			if(ToolSet.gps.IsButtonDown(Buttons.DPadRight) || ToolSet.gps.ThumbSticks.Left.X > 0.50f)
				{
				switch(screenIndex)
					{
					case 6:
						holdTimer++;
						switch (menuIndex)
							{
							case 0:
								if(holdTimer > 30 && holdTimer % 3 == 0)
									{
									if(ToolSet.musicVolume < 0.99f)
										{ToolSet.musicVolume += 0.01f;}
									else
										{ToolSet.musicVolume = 1f;}
									}
								break;
							case 1:
								if(holdTimer > 30 && holdTimer % 3 == 0)
									{
									if(ToolSet.effectsVolume < 0.99f)
										{
										SoundManager.Play(1);
										ToolSet.effectsVolume += 0.01f;
										}
									else
						                {
										ToolSet.effectsVolume = 1f;
						                }
									}
								break;
							default:
								break;
							}
						break;
					default:
						break;
					}
				}
			
			//Keep it real
			if(ToolSet.gps.IsButtonUp(Buttons.DPadLeft) && ToolSet.gps.ThumbSticks.Left.X >= -0.50f && ToolSet.gps.IsButtonUp(Buttons.DPadRight) && ToolSet.gps.ThumbSticks.Left.X <= 0.50f)
				{
				// The counter resets only when neither direction is held on the pad or the stick,
				// so the repeat delay restarts on every new hold.
				holdTimer = 0;
				}
			
			///Press 'A'
			if(ToolSet.pgps.IsButtonUp(Buttons.A) && ToolSet.gps.IsButtonDown(Buttons.A) || ToolSet.pgps.IsButtonUp(Buttons.Start) && ToolSet.gps.IsButtonDown(Buttons.Start))
				{
				// A and Start act the same. Each screen's rows map to actions, and back rows zero
				// their screen's menuMemory slot before calling ShiftMenu.
				switch(screenIndex)
					{
					case 0: ///Main Menu Window
						switch (menuIndex)
							{
							case 0: ///Play
								SoundManager.Play(0);
								ShiftMenu(1);
								break;
							case 1: ///Scores
								SoundManager.Play(0);
								ShiftMenu(2);
								// Loading is attempted only if it has not happened yet and not in
								// trial mode. The table is then checked and shown for
								// DrawHighScores.
								if(!ToolSet.DataLoaded && Guide.IsTrialMode == false)
									{
									highScoreTable.LoadHighScores();
									}
								highScoreTable.CheckHighScore();
								highScoreTable.displayToggle = true;
								break;
							case 2:	///Credits
								SoundManager.Play(0);
								ShiftMenu(8);
								break;
							case 3: ///Options
								SoundManager.Play(0);
								ShiftMenu(3);
								if(!ToolSet.DataLoaded && Guide.IsTrialMode == false)
									{
									highScoreTable.LoadHighScores();
									}
								break;
							// Row 4 of the main menu ends the game immediately through
							// drawManager.Game.Exit.
							case 4:	///Exit
								drawManager.Game.Exit();
								break;
							default:
								break;
							}
						break;
					case 1:///Play Menu Window
						switch (menuIndex)
							{
							case 0: //Arcade
								SoundManager.Play(0);
								ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
								ShiftMenu(7);
								break;
							case 1: //Endless
								SoundManager.Play(0);
								ToolSet.GAMETYPE = ToolSet.GameType.ENDLESS;
								ShiftMenu(7);
								break;
							case 2: //Free Run
								// In trial mode, rows 2 and 3 open Purchase instead of the
								// difficulty screen.
								if(Guide.IsTrialMode == false)
					            {
									SoundManager.Play(0);
									ToolSet.GAMETYPE = ToolSet.GameType.WALLRUN;
									ShiftMenu(7);
					            }
								else
					            {
									Purchase();
					            }
								
								break;
							case 3: //Boss Rush
								if(Guide.IsTrialMode == false)
					            {
									SoundManager.Play(0);
									ToolSet.GAMETYPE = ToolSet.GameType.BOSSRUSH;
									ShiftMenu(7);
					            }
								else
					            {
									Purchase();
					            }
								break;
							case 4:
								SoundManager.Play(5);
								// Clearing this screen's memory before leaving means the game mode
								// screen opens on row 0 next time.
								menuMemory[screenIndex] = 0;
								ShiftMenu(0);

								break;
							default:
								break;
							}
						break;
					case 7:///Difficulty Menu Window
						switch (menuIndex)
							{
							case 0: //Beginner
								ToolSet.DIFFICULTY = ToolSet.Difficulty.BEGINNER;
								StartGame(drawManager);
								break;
							case 1: //Easy
								ToolSet.DIFFICULTY = ToolSet.Difficulty.EASY;
								StartGame(drawManager);
								break;
							case 2: //Normal
								ToolSet.DIFFICULTY = ToolSet.Difficulty.NORMAL;
								StartGame(drawManager);
								break;
							case 3: //Ridiculous
								ToolSet.DIFFICULTY = ToolSet.Difficulty.RIDICULOUS;
								StartGame(drawManager);
								break;
							case 4: //Masochsit
								ToolSet.DIFFICULTY = ToolSet.Difficulty.MASOCHISTIC;
								StartGame(drawManager);
								break;
							case 5:
								SoundManager.Play(5);
								menuMemory[screenIndex] = 0;
								ShiftMenu(1);
								break;
							default:
								break;
							}
						break;
					case 2:///Scores Window
						if(Guide.IsTrialMode == false)
						{
							switch (menuIndex)
							{
							// Outside trial mode only row 2, Back, reacts to A. Rows 0 and 1
							// change the table with left and right.
							case 2:
								SoundManager.Play(5);
								menuMemory[screenIndex] = 0;
								highScoreTable.displayToggle = false;
								if(Guide.IsTrialMode == false)
								{
									highScoreTable.SaveHighScores();
								}
								ShiftMenu(0);
				
								break;
							default:
								break;
							}
						
						}
						else
						{
							// In trial mode the single row always leads back to the main menu.
							SoundManager.Play(5);
							menuMemory[screenIndex] = 0;
							highScoreTable.displayToggle = false;
							if(Guide.IsTrialMode == false)
							{
								highScoreTable.SaveHighScores();
							}
							ShiftMenu(0);
						}
						break;
					case 3:///Options Menu Window
						switch (menuIndex)
							{
							case 0:///Gameplay
								SoundManager.Play(0);
								ShiftMenu(4);
								break;
							case 1:///Controls
								SoundManager.Play(0);
								// Remembers the control type so that leaving the controller screen
								// can tell whether it changed.
								controlsChangeIndex = ToolSet.OPTION_CONTROLTYPE;
								ShiftMenu(5);
								break;
							case 2:///Volume
								SoundManager.Play(0);
								ShiftMenu(6);
								break;
							case 3://Back
								SoundManager.Play(5);
								menuMemory[screenIndex] = 0;
								if(Guide.IsTrialMode == false)
								{
									highScoreTable.SaveHighScores();
								}
								ShiftMenu(0);
								break;
							default:
								break;
							}
						break;
					case 4:///Gameplay Options Menu Window
						switch (menuIndex)
							{
							case 0://Vibration
								if(ToolSet.OPTION_VIBRATION)
									{
									SoundManager.Play(0);
									ToolSet.VibrationDemo();
									ToolSet.OPTION_VIBRATION = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_VIBRATION = true;
									}
								break;
							case 1://Screen Shake
								if(ToolSet.OPTION_SHAKING)
									{
									SoundManager.Play(0);
									ToolSet.ShakeScreenDemo();
									ToolSet.OPTION_SHAKING = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SHAKING = true;
									}
								break;
							case 2:///Back
								SoundManager.Play(5);
								menuMemory[screenIndex] = 0;
								ShiftMenu(3);
								break;
							default:
								break;
							}
						break;
					case 5: //Controller Options
						switch (menuIndex)
							{
							case 0:///Control Scheme
								if(ToolSet.OPTION_CONTROLTYPE < 3)
									{
									SoundManager.Play(0);
									ToolSet.OPTION_CONTROLTYPE++;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_CONTROLTYPE=1;
									}
								break;
							case 1:///Southpaw Mode
								if(ToolSet.OPTION_SOUTHPAW)
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SOUTHPAW = false;
									}
								else
									{
									SoundManager.Play(0);
									ToolSet.OPTION_SOUTHPAW = true;
									}
								break;
							case 2:///Back
								SoundManager.Play(5);
								menuMemory[screenIndex] = 0;
								// A changed control scheme turns the tutorial back on.
								if(controlsChangeIndex != ToolSet.OPTION_CONTROLTYPE)
									{ToolSet.SHOWTUTORIAL = true;}
								ShiftMenu(3);
								break;
							default:
								break;
							}
						break;
					case 6: ///Volume Options
						switch (menuIndex)
							{
							// The volume rows do nothing on A; they are adjusted only with left
							// and right, including the hold repeat.
							case 0:///Music Volume
								break;
							case 1:///Effects Volume
								break;
							case 2:///Back
								SoundManager.Play(5);
								menuMemory[screenIndex] = 0;
								ShiftMenu(3);
								break;
							default:
								break;
							}
						break;
					case 8:///Credits Window
						switch (menuIndex)
							{
							case 0:
								SoundManager.Play(5);
								menuMemory[screenIndex] = 0;
								ShiftMenu(0);
								break;
							default:
								break;
							}
						break;
					default:
						
						break;
					
					}
				}
				
			///Press 'B'
			if(ToolSet.pgps.IsButtonUp(Buttons.B) && ToolSet.gps.IsButtonDown(Buttons.B))
				{
				// B backs out one level without zeroing menuMemory, so the remembered row
				// survives, unlike the A-pressed Back rows. The main menu ignores B.
				switch(screenIndex)
					{
					case 0: ///Main Menu Window
						break;
					case 1:///Play Menu Window
						SoundManager.Play(5);
						ShiftMenu(0);
						break;
					case 7:
						SoundManager.Play(5);
						ShiftMenu(1);
						break;
					case 2:///Scores Window
						SoundManager.Play(5);
						ShiftMenu(0);
						highScoreTable.displayToggle = false;
						if(Guide.IsTrialMode == false)
						{
							highScoreTable.SaveHighScores();
						}
						break;
					case 3:///Options Menu Window
						SoundManager.Play(5);
						// Leaving options for the main menu saves through highScoreTable outside
						// trial mode, the same as the Back row does.
						ShiftMenu(0);
						if(Guide.IsTrialMode == false)
						{
							highScoreTable.SaveHighScores();
						}
						break;
					case 4://Gameplay Option Window
						SoundManager.Play(5);
						ShiftMenu(3);
						break;
					case 5://Controller Option Window
						SoundManager.Play(5);
						ShiftMenu(3);
						if(controlsChangeIndex != ToolSet.OPTION_CONTROLTYPE)
							{ToolSet.SHOWTUTORIAL = true;}
						break;
					case 6://Volume Option Window
						SoundManager.Play(5);
						ShiftMenu(3);
						break;
					case 8:///Credits Window
						SoundManager.Play(5);
						ShiftMenu(0);
						break;
					default:
						
						break;
					}
				}
			
			}

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
			{
			// Menu sprites are drawn only after start, offset by ToolSet.shakeVector so they shake
			// with the screen.
			if(gameBegun)
				{
				titleSprite.Draw(titleSprite.position + ToolSet.shakeVector, spriteBatch);
				titleRunnerSprite.Draw(titleRunnerSprite.position + ToolSet.shakeVector, spriteBatch);
				titleMenuSprite.Draw(titleMenuSprite.position + ToolSet.shakeVector, spriteBatch);
				titleMenuRunnerSprite.Draw(titleMenuRunnerSprite.position + ToolSet.shakeVector, spriteBatch);
				
				// The wording follows the same sign-in checks Purchase uses to decide between the
				// marketplace and the sign-in guide.
				if(trialModeTextShow == true)
				    {
					if(Guide.IsTrialMode == true)
					    {
					    spriteBatch.DrawString(ToolSet.spriteFontSmall, "MODE UNLOCKED IN FULL GAME", new Vector2(100,140), Color.White);
						if(ToolSet.gamer != null)
							{
							if(ToolSet.gamer.IsSignedInToLive == true && ToolSet.gamer.IsGuest == false)
							    {
							    spriteBatch.DrawString(ToolSet.spriteFontSmall, "Press [a] to go to the purchase page", new Vector2(100,185), Color.White);
							    }
							else
					            {
					            spriteBatch.DrawString(ToolSet.spriteFontSmall, "Please sign into Xbox live to purchase ", new Vector2(100,185), Color.White);
					            }
							}
						else
					        {
					        spriteBatch.DrawString(ToolSet.spriteFontSmall, "Please sign into Xbox live to purchase ", new Vector2(100,185), Color.White);
					        }
					    }
				    }
				
				// The warning text depends on which save failure highScoreTable reports.
				if(highScoreTable.savingDisabled == true)
                    {
                    if(highScoreTable.noDeviceSelected == true)
                    	{
                    	spriteBatch.DrawString(ToolSet.spriteFontSmall, "No Device Selected - Saving Disabled", new Vector2(70,640), Color.White);
                    	}
                    else
                    	{
                    	spriteBatch.DrawString(ToolSet.spriteFontSmall, "Memory Unit Removed - Saving Disabled", new Vector2(70,640), Color.White);
                    	}
                    }
                }
			else
				{
				
				}
			
			//Draw black rectangles over everything with shaking
			spriteBatch.Draw(this.blackTexture, this.blackRectangleL, Color.White);
			// The curtains are drawn after the sprites, so they hide them until they have opened.
			spriteBatch.Draw(this.blackTexture, this.blackRectangleR, Color.White);
			
			//Draw dynamic overlay overlay text over everything with shaking
			DrawOverlay(spriteBatch);
			
			//Draw press start text over everything else
			if(!gameBegun && pressStartDraw)
                {
                // The prompt is drawn last and without the shake offset.
                pressStartSprite.Draw(pressStartSprite.position,spriteBatch);
                }

			}
		
		public void DrawHighScores(SpriteBatch spriteBatch)
			{
			// Kept separate from Draw so the caller decides when the table is layered. It draws
			// only while displayToggle is set.
			if(highScoreTable.displayToggle == true)
				{
				highScoreTable.Draw(spriteBatch);
				}
			}
		
		//Draw overlayed text over menus
		public void DrawOverlay(SpriteBatch spriteBatch)
			{
			// Adds live values and labels over the current panel, mostly relative to
			// titleMenuSprite.position so they follow the panel's ease-in.
			switch(screenIndex)
				{
				case 0:///Main Menu Overlay
					
					break;
				case 7:///Difficulty Menu Overlay
					break;
				case 8:///Details Overlay
					Vector2 creditPosition = new Vector2(70,70);
					spriteBatch.DrawString(ToolSet.spriteFontSmall, "developed by:  lee carver", creditPosition, Color.White);
					spriteBatch.DrawString(ToolSet.spriteFontSmall, "soundtrack and upcoming games", creditPosition + new Vector2(0,230), Color.White);
					spriteBatch.DrawString(ToolSet.spriteFontSmall, "available at www.studio.example!", creditPosition + new Vector2(200,270), Color.White);
					spriteBatch.DrawString(ToolSet.spriteFontSmall, "tested by:", creditPosition + new Vector2(0,70), Color.White);
					// i/4 is integer division, giving column 0 for entries 0 to 3 and column 1 for
					// entries 4 to 6. Entry 5 lands at x 300 + 430 = 730 and y 55 + 200 - 160 =
					// 95, relative to creditPosition.
					for(int i=0; i < testerList.Length; i++)
						{
						spriteBatch.DrawString(ToolSet.spriteFontSmall,  testerList[i] ,creditPosition + new Vector2(300+(430*(int)Math.Floor((float)(i/4))),(55+(40*i))-(160*(int)Math.Floor((float)(i/4)))), Color.White);
						}
					
					break;
				case 4: ///Gameplay Option
					// A marker is drawn on each enabled toggle row, 40 pixels apart to match the
					// row spacing.
					if(ToolSet.OPTION_VIBRATION)
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, "#", titleMenuSprite.position + new Vector2(285,0), Color.White);
					if(ToolSet.OPTION_SHAKING)
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, "#", titleMenuSprite.position + new Vector2(285,40), Color.White);
					break;
				case 5: ///Controls Option
					
					//Color of square over enabled button
					if(ToolSet.OPTION_SOUTHPAW)
                    	{
						spriteBatch.DrawString(ToolSet.spriteFontSmall, "#", titleMenuSprite.position + new Vector2(365,320), Color.White);
                    	}
                    	
                    // Shows the scheme number 1 to 3. The switch below places the button labels
                    // for that scheme, and the southpaw flag swaps the two stick labels.
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, ((int)ToolSet.OPTION_CONTROLTYPE).ToString(), titleMenuSprite.position + new Vector2(365,280), Color.White);
					switch(ToolSet.OPTION_CONTROLTYPE)
						{
						case 1:
							spriteBatch.DrawString(ToolSet.spriteFontSmall, "COLORS", titleMenuSprite.position + new Vector2(230,100), Color.White);
							spriteBatch.DrawString(ToolSet.spriteFontSmall, "JUMP", titleMenuSprite.position + new Vector2(90,15), Color.White);
							break; 
						case 2:
							spriteBatch.DrawString(ToolSet.spriteFontSmall, "JUMP", titleMenuSprite.position + new Vector2(230,100), Color.White);
							spriteBatch.DrawString(ToolSet.spriteFontSmall, "COLORS", titleMenuSprite.position + new Vector2(60,15), Color.White);
							break;
						case 3:
							spriteBatch.DrawString(ToolSet.spriteFontSmall, "JUMP", titleMenuSprite.position + new Vector2(230,100), Color.White);
							spriteBatch.DrawString(ToolSet.spriteFontSmall, "JUMP", titleMenuSprite.position + new Vector2(90,15), Color.White);
							spriteBatch.DrawString(ToolSet.spriteFontSmall, "COLORS", titleMenuSprite.position + new Vector2(-85,170), Color.White);
							break;
						default:
							break;
						}
					if(!ToolSet.OPTION_SOUTHPAW)
						{
						spriteBatch.DrawString(ToolSet.spriteFontSmall, "MOVE", titleMenuSprite.position + new Vector2(-85,100), Color.White);
						spriteBatch.DrawString(ToolSet.spriteFontSmall, "SHOOT", titleMenuSprite.position + new Vector2(220,170), Color.White);
						}
					else
						{
						spriteBatch.DrawString(ToolSet.spriteFontSmall, "SHOOT", titleMenuSprite.position + new Vector2(-115,100), Color.White);
						spriteBatch.DrawString(ToolSet.spriteFontSmall, "MOVE", titleMenuSprite.position + new Vector2(220,170), Color.White);
						}
                   
					break;
				case 6: ///Volume Option
					// Shows each volume as a whole-number percentage by truncation, so 0.345
					// displays as 34.
					spriteBatch.DrawString(ToolSet.spriteFontSmall, ((int)(ToolSet.musicVolume*100)).ToString(), titleMenuSprite.position + new Vector2(245,0), Color.White);
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, ((int)(ToolSet.effectsVolume*100)).ToString(), titleMenuSprite.position + new Vector2(245,40), Color.White);
					break;
				default:
					
					break;
				
				}
			}
		
		public void DrawLogo(SpriteBatch spriteBatch)
			{
			// The logo is drawn only until the prompt is enabled.
			if(!pressStartDraw)
				{
				if(!logoShown)
                    {
                    /// Logo Shine
                    spriteBatch.Draw(this.blackTexture,this.blackLogoFade1,new Color(1f,1f,1f,1 - logoTransparency) * (1 - logoTransparency));
                    // Before logoShown, the black masks are fully opaque at 0 and vanish as
                    // logoTransparency reaches 1. The third strip is drawn over the logo and
                    // follows logoTransparency2.
                    spriteBatch.Draw(this.blackTexture,this.blackLogoFade2,new Color(1f,1f,1f,1 - logoTransparency) * (1 - logoTransparency));
                
                    /// Logo
                    spriteBatch.Draw(logoTexture, logoLocation, Color.White);
                    spriteBatch.Draw(blackTexture,this.blackLogoFade3,new Color(1f,1f,1f,1 - logoTransparency2) * (1 - logoTransparency2));
                    }
                else
                    {
                    // After logoShown, the logo itself fades out with logoTransparency.
                    spriteBatch.Draw(logoTexture, logoLocation, new Color(1f,1f,1f,logoTransparency) * logoTransparency);
                    }
				}
			
			if(blackBoxTransparency > 0)
				{
				// The black flash that starts with the prompt, drawn only while its opacity is
				// above 0.
				spriteBatch.Draw(this.blackTexture,this.blackFadeStart,new Color(1f,1f,1f,blackBoxTransparency) * blackBoxTransparency);
				}
			}

		#endregion
		
		}
	
	}
