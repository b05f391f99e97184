/*
 * Builds each level as a grid of obstacle prefabs read from a semicolon-separated text grid, with
 * colors and level order taken from Firebase Remote Config. Start measures the camera, picks the
 * prefab set, refreshes the level order and then calls CreateLevel. CreateLevel chooses a level id
 * from levelOrder by the saved level, loads that level's grid into data, applies a theme, sets the
 * player's shape and color from cell [0,0], and lays out the rows. createObstacles computes the
 * layout values (step, startPos_x, startPos_y, offset, data_line_length) that both row builders
 * read, so it must run before either of them, including calls from LineSpawner. Each created
 * instance is kept in allObstacles so destroyLevel can remove it before building again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Firebase.RemoteConfig;
using Random = UnityEngine.Random;

public class LevelGenerator : MonoBehaviour {

	/// <summary>
	/// Found by name in Start; ParseColors recolors its mesh and its first two children.
	/// </summary>
	private Transform floor;
	/// <summary>
	/// Indexed by getShapeIndex results from 0 to 13, so it needs 14 entries for every shape code
	/// to resolve. On devices not marked high-end, each slot is overwritten by the same slot of
	/// lowPolyObstacles, which must be at least as long.
	/// </summary>
	public GameObject[] obstacles;
	public GameObject[] lowPolyObstacles;
	public PlayerController playerController;
	public GameObject finishLine;

	/// <summary>
	/// Static, so it outlives a rebuilt level. createObstacles resets it to the row count only when
	/// no continue was used; otherwise the earlier value limits which rows are built and where the
	/// finish line goes.
	/// </summary>
	public static int gameOverLine;
	public string levelNumber;
	/// <summary>
	/// Despite the name, holds the number of grid rows (data.GetLength(0)), header row 0 included.
	/// </summary>
	public int data_column_length;
	/// <summary>
	/// Drives the success percentage in CreateLevel and the row where the best-height marker is
	/// drawn.
	/// </summary>
	public int bestHeight;
	public float gap_width;

	/// <summary>
	/// Indexed as [row, column]: [0,0] gives the player's shape letter at index 0 and, at index 1,
	/// the tag that maps to color 0. Cell [1,0] selects the cell format.
	/// </summary>
	public string[,] data; //holds the text data
	/// <summary>
	/// Level ids in play order; CreateLevel indexes it with a modulo, so it must not be empty.
	/// </summary>
	public string[] levelOrder;

	/// <summary>
	/// Slots 0 and 1 are the two obstacle colors picked by each cell's color tag. ParseColors
	/// writes themeColors[i] into slot i, and only four theme colors are guaranteed.
	/// </summary>
	public Material[] materials;
	public Material floorMaterial;

	public PhysicMaterial[] physMats;

	/// <summary>
	/// Every obstacle instance of the current level, including rows added later through
	/// LineSpawner, so destroyLevel can remove them.
	/// </summary>
	List<GameObject> allObstacles;
	List<Color> themeColors;

	private float startPos_x = 0; // first obstacle's x start position
	/// <summary>
	/// Distance between neighbouring cell centres (obstacle width plus gap); also the unit for row
	/// spacing and displacement.
	/// </summary>
	private float step;
	private float total_width = 0; // our platform's first line width total(not include the obstacle space's)
	private float screen_width = 0; // screen width
	private float startPos_y = 0; // stacle's y start position
	private float obs_width = 0; // size of single obstacle(square or circle)
	private float halfCamHeight = 0;
	/// <summary>
	/// createObstacles sets this to the column count minus one, then adds one back, so the row
	/// loops cover columns 1 to the last.
	/// </summary>
	private int data_line_length = 0;
	private int currentLevel = 0;
	/// <summary>
	/// Number of cells visible across the screen.
	/// </summary>
	private int regularCount = 7;
	/// <summary>
	/// Columns hidden on each side of the seven visible ones: (columns - 1 - 7) / 2 with integer
	/// division, so 10 columns give 1.
	/// </summary>
	private int offset;

	/// <summary>
	/// One entry is drawn at random on every ParseColors call, so the floor color changes even when
	/// the theme is kept.
	/// </summary>
	Color[] FloorColorArr = {new Color(67/255f, 200/255f, 128/255f), new Color(67/255f, 183/255f, 200/255f), new Color(71/255f, 141/255f, 205/255f),  // Green-Bue 
							 new Color(112/255f, 75/255f, 195/255f), new Color(203/255f, 80/255f, 177/255f), new Color(202/255f, 79/255f, 112/255f),  // Violets
							 new Color(85/255f, 102/255f, 138/255f) }; // Grey

	/// <summary>
	/// Also drawn at random on every ParseColors call, for the camera background.
	/// </summary>
	Color[] BgColorArr = {new Color(107/255f, 182/255f, 229/255f), new Color(93/255f, 121/255f, 133/255f), new Color(93/255f, 138/255f, 212/255f), // Blue
						  new Color(91/255f, 86/255f, 135/255f), new Color(70/255f,  68/255f,  77/255f), new Color(54/255f, 107/255f, 118/255f), // Greyish
						  new Color(1/255f, 62/255f, 82/255f) }; // Dark Blue


	/// <summary>
	/// Always 0 after setPlayerColor; selects the material for the three continue obstacles.
	/// </summary>
	int playerColorIndex;

	Color playerColor = Color.white;
	/// <summary>
	/// Theme id reused while the saved level stays the same, so rebuilding that level keeps its
	/// theme colors.
	/// </summary>
	string currentTheme;

	// Use this for initialization
	public void Start () {
		
		// Camera and floor values are read first because ParseColors and createObstacles use them.
		// The prefab swap and SortLevels must also precede CreateLevel so the right prefabs and
		// level order are used.
		floor = GameObject.Find("Floor").transform;	
		halfCamHeight = Camera.main.orthographicSize;

		// Full visible width in world units: an orthographic size of 8 at aspect 0.5625 gives 8 *
		// 2 * 0.5625 = 9.
		screen_width = Camera.main.orthographicSize * 2.0f * Camera.main.aspect; //To get screen width

		SwapLowPolyObstacles();
		
		SortLevels();
		CreateLevel();
		GameManager.instance.FirstLaunchProcess();

	}
	public void SwapLowPolyObstacles()
	{
		// A saved value of 1 keeps the regular prefabs.
		if (SaveLoadManager.getHighEndDevice() == 1)
			return;
		
		for (int i = 0; i < obstacles.Length; i++) {
			obstacles[i] = lowPolyObstacles[i];
		}
	}
	public void OnLevelButtonClick()
	{
		
		// Only advances the saved level; the level on screen is not rebuilt here.
		SaveLoadManager.increaseLevel();
	}

	private void SortLevels()
	{
		
		// Each version becomes three parts of three digits, read as one number, so "1.2.3" becomes
		// 1002003 and "1.10" (1010000) compares above "1.9.9" (1009009).
		string appVersion = FirebaseRemoteConfig.GetValue("app_version").StringValue.ToVersionDigits();
		
		string modifyVersion = FirebaseRemoteConfig.GetValue("modify_version").StringValue.ToVersionDigits();
		
		string storedVersion = Application.version.ToVersionDigits();
		
		int lastVersionInt = 0;
		int modifyVersionInt = 0;
		int actualVersionInt = 0;
		//Merging and converting to int created version data. Because of that we can compare versions.
		for (int i = 0; i < appVersion.Length; i++)
		{
			// Each character is one digit weighted by 10^(length - 1 - position), so "1002003"
			// sums to 1,002,003, the same as reading the string as a number.
			int digit = appVersion.Substring(i, 1).ToInt("last version");
			lastVersionInt += digit * 10.ToPowerOf(appVersion.Length - 1 - i);

		}
		for (int i = 0; i < modifyVersion.Length; i++)
		{
			int digit = modifyVersion.Substring(i, 1).ToInt("modify version");
			modifyVersionInt += digit * 10.ToPowerOf(modifyVersion.Length - 1 - i);
		}
		for (int i = 0; i < storedVersion.Length; i++)
		{
			int digit = storedVersion.Substring(i, 1).ToInt("actual version");
			actualVersionInt += digit * 10.ToPowerOf(storedVersion.Length - 1 - i);

		}
		
		// Nothing changes when the remote app_version equals the installed version.
		if (lastVersionInt != actualVersionInt) {
			

			// If modify_version is newer than the installed build, levelOrder is reloaded from the
			// stored comma-separated order. Otherwise the remote active_levels list is written to
			// storage, and this branch leaves levelOrder as it was.
			if (modifyVersionInt > actualVersionInt)
			{
				levelOrder = SaveLoadManager.getLevelOrder().TrimSplit(',');
			}
			else
			{
				try
				{
					// Any exception from storing the list is swallowed and the method returns
					// normally.
					SaveLoadManager.setLevelOrder(FirebaseRemoteConfig.GetValue("active_levels").StringValue);
				}
				catch 
				{
				}
			}
		}
	}

	

	void ParseColors(string no)
	{
		string[] chosenThemeSet;
		//we are getting the theme set
		try
		{
			// chosen_theme_set names which theme_set_<n> list to use; if reading it throws, a
			// fixed list of five theme ids is used instead.
			string themeSetNo = FirebaseRemoteConfig.GetValue("chosen_theme_set").StringValue;
			chosenThemeSet = FirebaseRemoteConfig.GetValue("theme_set_" + themeSetNo).StringValue.TrimSplit(',');
		}
		catch
		{
			chosenThemeSet = "01,02,03,04,05".TrimSplit(',');
			
		}
		
		// if there is a new level to be generated, we select a random level. Else, we use the pre-chosen theme.
		if (currentLevel != SaveLoadManager.getLevel()){
			currentLevel = SaveLoadManager.getLevel();
			no = chosenThemeSet[Random.Range(0, chosenThemeSet.Length)];
			currentTheme = no;
		}
		else{
			no = currentTheme;
		}
		themeColors = new List<Color>();
		string colorCodeStr;
		try
		{
			// Theme colors are a comma-separated list of color codes; a fixed four-color list is
			// used if the read throws.
			colorCodeStr = FirebaseRemoteConfig.GetValue("theme_" + no).StringValue;
		}
		catch
		{
			colorCodeStr = "#FFFFFF,#FF3714,#2E294E,#11191B";
		}

		if (BuildManager.isBuildModeActive)
		{
			// Build mode always uses theme_00, whatever theme was chosen.
			colorCodeStr = FirebaseRemoteConfig.GetValue("theme_00").StringValue;
		}


		string[] colorCodearr = colorCodeStr.TrimSplit(',');


		foreach (string colorCode in colorCodearr)
		{
			themeColors.Add(colorCode.ToColor());
		}

		// Fewer than four parsed colors falls back to the fixed list, since the materials and the
		// player color index into themeColors.
		if (themeColors.Count < 4)
		{
			themeColors.Clear();
			colorCodearr = "#FFFFFF,#FF3714,#2E294E,#11191B".TrimSplit(',');

			foreach (string colorCode in colorCodearr)
			{
				themeColors.Add(colorCode.ToColor());
			}
		}

		for (int i = 0; i < materials.Length; i++)
		{
			materials[i].color = themeColors[i];
		}		
		
		Color randomColor = BgColorArr[Random.Range(0, BgColorArr.Length)];
        Camera.main.backgroundColor = randomColor;

		Color randomColorFloor = FloorColorArr[Random.Range(0, FloorColorArr.Length)];
		// The floor mesh and its first two children share one randomly drawn color.
		floor.GetComponent<MeshRenderer>().material.color = randomColorFloor;
		floor.GetChild(0).GetComponent<MeshRenderer>().material.color = randomColorFloor;
		floor.GetChild(1).GetComponent<MeshRenderer>().material.color = randomColorFloor;


	}

	public void CreateLevel()
	{
		
		int level = SaveLoadManager.getLevel();
		
		// Levels cycle through levelOrder: with 30 ids, saved level 1 uses index 0, and level 31
		// wraps back to index 0.
		int orderIndex = (level-1) % levelOrder.Length;

		allObstacles = new List<GameObject>();
		allObstacles.Clear();
		// An empty id is replaced by "700" just below.
		levelNumber = levelOrder[orderIndex];
		       

		//HOTFIX : To prevent null ref.
		if (levelNumber == String.Empty)
			levelNumber = "700";

		GameManager.instance.uiManager.setLevelTexts(level);
		// Order matters: the grid must be loaded before setPlayerColor reads data[0,0], and
		// ParseColors must run before setPlayerColor because it fills themeColors.
		data = getTextData(levelNumber);

		ParseColors("01");
		setPlayerColor(data[0, 0]);
		createObstacles(data);

		
		// Share of rows reached: bestHeight 12 of 50 rows gives 24.
		GameManager.instance.uiManager.percentage = (int)(bestHeight*100f / data_column_length);
		GameManager.instance.uiManager.setSuccessRateText();

	}

	string GetLevelFromResources(string levelNo)
	{
		string url;
		// Levels are text assets under Resources/Levels, named with a leading underscore followed
		// by the level id.
		url = "Levels/_" + levelNo;


		string result;
		try
		{
			TextAsset textAsset = Resources.Load(url, typeof(TextAsset)) as TextAsset;
			// A missing asset makes Resources.Load return null, so reading text throws
			// NullReferenceException.
			result = textAsset.text;

		}
		catch (NullReferenceException ex)
		{
			Debug.Log("Caught:   " + ex);
			// Int Random.Range excludes the upper bound, so fallback ids run from 700 to 738,
			// formatted as three digits. levelNumber is updated, and loading retries recursively
			// until an asset exists.
			string newNo = Random.Range(700, 739).ToString("000");
			levelNumber = newNo;
			result = GetLevelFromResources(newNo);

		}
		
		return result;
	}

	string[,] getTextData(string level)
	{
		
		// Build mode reads the grid from BuildManager.csvText instead of Resources.
		string result = !BuildManager.isBuildModeActive ? GetLevelFromResources(level) : BuildManager.csvText;

        
		string[] lines = result.TrimSplit('\n');
		int rowLength = lines.Length;
		// The column count comes from the first line, so every later line must split into at least
		// that many fields or row[j] goes out of range.
		int columnLength = lines[0].TrimSplit(';').Length;

		string[,] data = new string[rowLength, columnLength];

		// here we are putting each single character to a different bloc(string arr)
		for (int i = 0; i < rowLength; i++)
		{
			string[] row = lines[i].TrimSplit(';');
			for (int j = 0; j < columnLength; j++)
			{
				// Null or empty fields are stored as string.Empty, so the row builders can call
				// Trim on every cell.
				if (!string.IsNullOrEmpty(row[j]))
				{
					data[i, j] = row[j];
				}
				else
				{
					data[i, j] = string.Empty;
				}

			}
		}

        
		return data;
	}


	void createObstacles(string[,] data)
	{
		MainPanel._instance.gameObject.SetActive(true);

		// Index of the last column; column 0 is not an obstacle cell.
		data_line_length = data.GetLength(1)-1; //9

		data_column_length = data.GetLength(0); //50 means - 50 lines

		total_width = screen_width / 8 * 7; //our platform's first line width total
        

        // With a screen width of 10: total_width is 8.75, obs_width 1.25, gap_width 1.25 / 7 ≈
        // 0.179, and step ≈ 1.43.
        obs_width = total_width / regularCount; // SIZE of circle or square


        gap_width = (screen_width - total_width) / regularCount;
        

		offset = (data_line_length - regularCount)/2;

		step = gap_width + obs_width;

		startPos_x = step / 2.0f;


		// This puts startPos_x at -2.5 step, so column i lands at x = (i - offset - 4) * step. The
		// seven visible columns (i - offset from 1 to 7) then run from -3 step to +3 step around
		// the centre.
		startPos_x -= step * (regularCount / 2);

		startPos_y = halfCamHeight; // this makes first bottom static

		// Rows are laid out downward from this height, with row j at startPos_y - (j - 1) * step.
		// A full level starts rows * step above halfCamHeight; after a continue only gameOverLine
		// + 2 rows are stacked.
		startPos_y += !GameManager.isContinueUsed ? data_column_length*step : (gameOverLine + 2) * step; 
		
		// The finish line goes 4 units above this height.
		placeFinishLine(startPos_y);

		data_line_length = data_line_length + 1; //Since don't include final line we have to increase data height by 1

		Debug.Log(gameOverLine + "     " +
			data_column_length + "     " + "最佳纪录 "+bestHeight);

		if (!GameManager.isContinueUsed)
		{
			gameOverLine = data_column_length;
		}
		// Selects the cell format for the whole level: "v1" uses the extended parser; anything
		// else uses the compact one that LineSpawner also calls.
		string line1 = data[1, 0];
		// After a continue, rows stop at the stored gameOverLine, and j < data_column_length keeps
		// them inside the grid.
		for (int j = 1; j < gameOverLine; j++)
		{
			if (!GameManager.isContinueUsed || j <  data_column_length)
			{
				if (line1 == "v1")
				{
					CreateBetterObstaclesOnALine(j);
				}
				else
				{
					CreateObstaclesOnALine(j);
				}
				// Progress markers sit half a step above quarter rows. Rows count from the top, so
				// with 50 rows, row 12 gets the 75 marker, row 25 the 50 marker and row 37 the 25
				// marker.
				if (j == data_column_length / 4)
				{
					GameManager.instance.uiManager.set75LineHeight(startPos_y - (j - 0.5f) * step, screen_width / 2f);
				}

				else if (j == 2 * data_column_length / 4)
				{
					GameManager.instance.uiManager.set50LineHeight(startPos_y - (j - 0.5f) * step, screen_width / 2f);
				}
				else if (j == 3 * data_column_length / 4)
				{
					GameManager.instance.uiManager.set25LineHeight(startPos_y - (j - 0.5f) * step, screen_width / 2f);
				}
				// With 50 rows and bestHeight 10, the best marker goes at row 39; a bestHeight of
				// 0 draws none.
				if (j == data_column_length - bestHeight - 1 && bestHeight > 0)
				{
					GameManager.instance.uiManager.setBestLineHeight(startPos_y - (j - 0.5f) * step, playerColor, screen_width / 2f);
				}
			}
		}
		GameManager.isAnimatingNextLevel = false;
		if (!GameManager.isContinueUsed)
		{
			return;
		}
		
		Debug.Log("CREATING FOR CONTINUE");
		// After a continue, three prefab-0 obstacles in the player's material are placed on row
		// gameOverLine + 2, in columns 5, 4 and 3 (xOrigin is 4 for seven visible cells).
		int futureLine = gameOverLine+2;
		int xOrigin = (regularCount+1) / 2;
		int shapeIndex = 0;
		for (int i = -1; i < 2; i++)
		{
			// With 10 columns (an even count), the middle obstacle lands at startPos_x + 2.5 step
			// = 0, the screen centre; the other two sit one step to either side. All three are
			// lowered by one extra unit.
			Vector3 pos = new Vector3(startPos_x + (data_line_length % 2 != 1 ? (xOrigin - i -1.5f) : (xOrigin - i)) * step, (startPos_y - (futureLine - 1) * step - 1f));
			

			GameObject obs = Instantiate(obstacles[shapeIndex], pos, Quaternion.identity, transform);
			allObstacles.Add(obs);
			obs.name = "CONTINUE_" + (i + 2);
			obs.GetComponentInChildren<Obstacle>().i = xOrigin - i;
			obs.GetComponentInChildren<Obstacle>().j = futureLine;

			obs.GetComponentInChildren<Obstacle>().setType(Vector3.one, true, materials[playerColorIndex]);
		}

	}

	
	/// <summary>
	/// In the v1 format, the part before the first '@' splits on '|' into: shape letter, color tag,
	/// three scale values, rotation, three displacements in tenths of a step, explosion range, and
	/// a string of sub-cell tags. An optional second '@' part carries nine '|' motion values.
	/// </summary>
	public void CreateBetterObstaclesOnALine(int j)
	{
		//1+sc14|0x0x0.35|0@1.2@10@1@-4@0.5@-7@0
		for (int i = 1; i < data_line_length; i++)
		{
			if (!string.IsNullOrEmpty(data[j,i].Trim()))
			{
				string[] mainArr = data[j, i].TrimSplit('@');

				string[] matrix = mainArr[0].TrimSplit('|');

				// An empty shape or a color tag of "-1" leaves the cell empty.
				if (matrix[0] == string.Empty || matrix[1] == "-1") //void
				{
					continue;
				}
				
				int obsIndex = getShapeIndex(matrix[0]);

				// A tag equal to the second character of data[0,0] is color 0; any other tag is
				// color 1.
				int colorIndex = matrix[1] == (data[0,0].Substring(1, 1)) ? 0 : 1;

				Vector3 scale = Vector3.one;

				scale.x = matrix[2].ToInt($"scale.x of L: {i} C: {j} in CSV: {levelNumber}");
				scale.y = matrix[3].ToInt($"scale.y of L: {i} C: {j} in CSV: {levelNumber}");
				scale.z = matrix[4].ToInt($"scale.z of L: {i} C: {j} in CSV: {levelNumber}");

				// A shape-1 cell with unequal scale values creates nothing.
				if (obsIndex == 1 && (matrix[2] != matrix[3] || matrix[2] != matrix[4] || matrix[3] != matrix[4]))
				{ //fake rectangle!

				}
				else
				{ //not a fake rectangle

					if (obsIndex == 0)
					{ //if not a cube but cylinder!
						// A shape-0 cell with unequal scale values uses prefab 13 instead.
						if (Mathf.Abs(scale.x - scale.y) > Mathf.Epsilon || 
							Mathf.Abs(scale.x - scale.z) > Mathf.Epsilon)
						{

							obsIndex = 13; //Tunnel
						}
					}
					
					int rotation = matrix[5].ToInt("no additional info");

					Vector3 displacement = Vector3.zero;
					// Displacement is in tenths of a step: a value of 5 moves the obstacle half a
					// cell.
					displacement.x = matrix[6].ToInt($"displacement.x of L: {i} C: {j} in CSV: {levelNumber}") / 10f * step;
					displacement.y = matrix[7].ToInt($"displacement.x of L: {i} C: {j} in CSV: {levelNumber}") / 10f * step;
					displacement.z = matrix[8].ToInt($"displacement.x of L: {i} C: {j} in CSV: {levelNumber}") / 10f * step;

					int explosionRange = matrix[9].ToInt($"explosionRange of L: {i} C: {j} in CSV: {levelNumber}");
					


					// A range below 2 places one obstacle at the cell centre; larger ranges split
					// the cell into a range × range grid of smaller obstacles.
					if (explosionRange < 2)
					{
						// Expanded, this gives x = (i - offset - 4) * step, the same column
						// formula as the compact parser; z is fixed at 3.5.
						Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step, (startPos_y - (j - 1) * step), 3.5f);
						// this is for odd numbers!  (i - offset - 1.5f) (i - offset - .5f)

						
						GameObject obs = Instantiate(obstacles[obsIndex], pos, transform.rotation, transform);
						allObstacles.Add(obs);
						Obstacle obstacle = obs.GetComponentInChildren<Obstacle>();
						obstacle.i = i;
						obstacle.j = j;
						bool isThePlayerWithSameColor = colorIndex == playerController.colorType;
						obstacle.setColor(isThePlayerWithSameColor, materials[colorIndex]);
						obstacle.setRotation(rotation);
						obstacle.setScale(scale);
						obstacle.setDisplacement(displacement);
	#region Motion Data Code
						//20|3.5@3@0@5@30@0x0x20 
						if (mainArr.Length > 1)
						{
							string[] motionData = mainArr[1].TrimSplit('|');

							float entryTime = motionData[0].ToFloat($"entryTime of L: {i} C: {j} in CSV: {levelNumber}");
							int directionXY = motionData[1].ToInt($"directionXY of L: {i} C: {j} in CSV: {levelNumber}");
							int directionZ = motionData[2].ToInt($"directionZ of L: {i} C: {j} in CSV: {levelNumber}");
							int speed = motionData[3].ToInt($"speed of L: {i} C: {j} in CSV: {levelNumber}");
							int friction = motionData[4].ToInt($"friction of L: {i} C: {j} in CSV: {levelNumber}");
							int boomerang = motionData[5].ToInt($"boomerang of L: {i} C: {j} in CSV: {levelNumber}");

							Vector3 angularVelocity = Vector3.zero;
							angularVelocity.x = motionData[6].ToInt($"angularVelocity.x of L: {i} C: {j} in CSV: {levelNumber}");
							angularVelocity.y = motionData[7].ToInt($"angularVelocity.y of L: {i} C: {j} in CSV: {levelNumber}");
							angularVelocity.z = motionData[8].ToInt($"angularVelocity.z of L: {i} C: {j} in CSV: {levelNumber}");

							obstacle.setAsMovingObject(offset);
							obstacle.setDelay(entryTime);
							obstacle.setSpeedVector(speed, directionXY, directionZ);
							obstacle.setAngularVelocity(angularVelocity);
							obstacle.setBoomerangOrFriction(boomerang, friction);

							

						}
	#endregion Motion Data Code
					}
					else
					{
						// Each character is one sub-cell in reading order: index a gives column a
						// % range and row a / range. Its value is a color tag, and "4" leaves that
						// sub-cell empty.
						string matrixStr = matrix[10];
						// Each piece gets 1/range of the cell's scale, so range 3 makes pieces a
						// third the size.
						scale.x /= explosionRange;
						scale.y /= explosionRange;
						scale.z /= explosionRange;

						
						float center = (explosionRange - 1) / 2.0f;

						//		  0, 1, 2  x axis
						// 0      1, 2, 3
						// 1      4, 5, 6  y axis
						// 2	  7, 8, 9
						
						for (int a = 0; a < matrixStr.Length; a++)
						{
							if (matrix[10].Substring(a, 1) == "4")
							{
								continue;
							}

							int colorIndex2 = matrix[10].Substring(a, 1) == (data[0, 0].Substring(1, 1)) ? 0 : 1;


							// With range 3 (center 1), a = 5 is column 2, row 1: shifted right by
							// step / 3 and not moved vertically. Rows grow downward because the
							// row term is subtracted.
							Vector3 pos = new Vector3(	startPos_x + (i - offset - 1.5f) * step + ((a % explosionRange - center) * step / explosionRange),
														(startPos_y - (j - 1) * step) - ((a / explosionRange - center) * step / explosionRange),
														3.5f);
							// this is for odd numbers!  (i - offset - 1.5f) (i - offset - .5f)


							GameObject obs = Instantiate(obstacles[obsIndex], pos, transform.rotation, transform);
							allObstacles.Add(obs);


							Obstacle obstacle = obs.GetComponentInChildren<Obstacle>();
							obstacle.i = i;
							obstacle.j = j;
							bool isThePlayerWithSameColor = colorIndex2 == playerController.colorType;
							obstacle.setColor(isThePlayerWithSameColor, materials[colorIndex2]);
							obstacle.setRotation(rotation);
							obstacle.setScale(scale);
							obstacle.setDisplacement(displacement);
	#region Motion Data Code
							//20|3.5@3@0@5@30@0x0x20 
							if (mainArr.Length > 1)
							{
								string[] motionData = mainArr[1].TrimSplit('|');

								float entryTime = motionData[0].ToFloat($"entryTime of L: {i} C: {j} in CSV: {levelNumber}");
								int directionXY = motionData[1].ToInt($"directionXY of L: {i} C: {j} in CSV: {levelNumber}");
								int directionZ = motionData[2].ToInt($"directionZ of L: {i} C: {j} in CSV: {levelNumber}");
								int speed = motionData[3].ToInt($"speed of L: {i} C: {j} in CSV: {levelNumber}");
								int friction = motionData[4].ToInt($"friction of L: {i} C: {j} in CSV: {levelNumber}");
								int boomerang = motionData[5].ToInt($"boomerang of L: {i} C: {j} in CSV: {levelNumber}");

								Vector3 angularVelocity = Vector3.zero;
								angularVelocity.x = motionData[6].ToInt($"angularVelocity.x of L: {i} C: {j} in CSV: {levelNumber}");
								angularVelocity.y = motionData[7].ToInt($"angularVelocity.y of L: {i} C: {j} in CSV: {levelNumber}");
								angularVelocity.z = motionData[8].ToInt($"angularVelocity.z of L: {i} C: {j} in CSV: {levelNumber}");

								obstacle.setAsMovingObject(offset);
								obstacle.setDelay(entryTime);
								obstacle.setSpeedVector(speed, directionXY, directionZ);
								obstacle.setAngularVelocity(angularVelocity);
								obstacle.setBoomerangOrFriction(boomerang, friction);

								
								

							}
	#endregion Motion Data Code
						}
					}


				} // here for rectangular obstacle bracket

			} // if empty end

		} // for loop end
	}

	/// <summary>
	/// In the compact format, the part before the first '@' holds '|' fields: a two-character shape
	/// and color tag, a scale written "XxYxZ" or an explosion spec, and a z rotation. At most six
	/// integer motion values follow after '@' signs.
	/// </summary>
	public void CreateObstaclesOnALine(int j)
	{
		for (int i = 1; i < data_line_length; i++)
		{
			if (string.IsNullOrEmpty(data[j, i].Trim()))
			{
				continue;
			}

			string[] motionParts = data[j, i].TrimSplit('@');
			string[] splitted = motionParts[0].TrimSplit('|');

			char shapeTag = splitted[0][0];
			// The second character is compared with data[0,0][1] to pick color 0 or color 1, as in
			// the v1 parser.
			char colorTag = splitted[0][1];

			int shapeIndex = getShapeIndex(shapeTag);
			int colorIndex = (colorTag == data[0, 0][1]) ? 0 : 1;

			Vector3 scale = Vector3.one;
			string[] textScale = splitted[1].TrimSplit('x');

			// A '+' in the first scale field marks an explosion spec, handled in the else branch.
			if (!textScale[0].Contains("+"))
			{
				// An empty scale keeps 1, 1, 1.
				if (!string.IsNullOrEmpty(textScale[0]))
				{
					scale.x = textScale[0].ToInt("no additional info");
					scale.y = textScale[1].ToInt("no additional info");
					scale.z = textScale[2].ToInt("no additional info");
				}

				Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step, (startPos_y - (j - 1) * step), 3.5f);

				float zRotation = 0;
				if (!string.IsNullOrEmpty(splitted[2]))
				{
					zRotation = splitted[2].ToInt("no additional info");
				}

				GameObject obs = Instantiate(obstacles[shapeIndex], pos, transform.rotation, transform);
				obs.transform.Rotate(0, 0, zRotation);
				allObstacles.Add(obs);

				Obstacle obstacle = obs.GetComponentInChildren<Obstacle>();
				obstacle.i = i;
				obstacle.j = j;
				obstacle.setType(scale, colorIndex == playerController.colorType, materials[colorIndex]);

				if (data[j, i].Contains("@"))
				{
					// Missing motion values stay 0; more than six after '@' would exceed this
					// array.
					int[] motionElements = new int[6];
					for (int m = 1; m < motionParts.Length; m++)
					{
						motionElements[m - 1] = motionParts[m].ToInt("no additional info");
					}
					obstacle.SetMotionElements(motionElements[0], motionElements[1], motionElements[2],
											   motionElements[3], motionElements[4], motionElements[5]);
				}

				// Only the seven visible columns (i - offset from 1 to 7) go on the Obstacle
				// layer; other columns keep the prefab's layer.
				if (i - offset > 0 && i - offset < 8)
				{
					obs.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Obstacle");
				}
			}
			else
			{
				// The spec is written "range+tags+tags". The first group is the grid size; each
				// later group lists sub-cell indices as single digits, drawn in material 0 for
				// group 1 and material 1 for group 2. The part after the first 'x' gives the z
				// scale.
				string[] explosionParts = textScale[0].TrimSplit('+');
				int explosionRange = explosionParts[0].ToInt("no additional info");

				scale.x /= explosionRange;
				scale.y /= explosionRange;
				scale.z = textScale[1].ToFloat("no additional info") / explosionRange;

				float center = (explosionRange - 1) / 2.0f;

				for (int part = 1; part < explosionParts.Length; part++)
				{
					for (int cellIndex = 0; cellIndex < explosionParts[part].Length; cellIndex++)
					{
						// Each digit is read as column cell % range and row cell / range. Here the
						// row offset is added, so higher rows go up, unlike the v1 parser.
						// Example: with range 3, digit 7 is column 1, row 2: centred horizontally
						// and step / 3 above the cell centre.
						int cell = explosionParts[part].Substring(cellIndex, 1).ToInt("no additional info");

						Vector3 pos = new Vector3(	startPos_x + (i - offset - 1.5f) * step + (cell % explosionRange - center) * step / explosionRange,
													(startPos_y - (j - 1) * step) + (cell / explosionRange - center) * step / explosionRange,
													3.5f);

						float zRotation = 0;
						if (!string.IsNullOrEmpty(splitted[2]))
						{
							zRotation = splitted[2].ToInt("no additional info");
						}

						GameObject obs = Instantiate(obstacles[shapeIndex], pos, transform.rotation, transform);
						obs.transform.Rotate(0, 0, zRotation);
						allObstacles.Add(obs);

						Obstacle obstacle = obs.GetComponentInChildren<Obstacle>();
						obstacle.i = i;
						obstacle.j = j;
						obstacle.setType(scale, (part - 1) == playerController.colorType, materials[part - 1]);

						if (data[j, i].Contains("@"))
						{
							int[] motionElements = new int[6];
							for (int m = 1; m < motionParts.Length; m++)
							{
								motionElements[m - 1] = motionParts[m].ToInt("no additional info");
							}
							obstacle.SetMotionElements(motionElements[0], motionElements[1], motionElements[2],
													   motionElements[3], motionElements[4], motionElements[5]);
						}

						if (i - offset > 0 && i - offset < 8)
						{
							obs.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Obstacle");
						}
					}
				}
			}
		}
	}

	public void PreserveZ(Transform transform) {
		// Keeps x and y and zeroes only the local z.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
	}

	void placeFinishLine(float value) {
		// The Vector2 converts to a world position with z of 0; the local z is then zeroed as
		// well.
		finishLine.transform.position = Vector2.up * value + Vector2.up * 4;
		PreserveZ(finishLine.transform);

		// max_Y is set 3 units above the top row height.
		UIManager.max_Y = value + 3;

	}

	void setPlayerColor(string s){

		// The player always takes color index 0 and theme color 0; only the shape varies, from the
		// first character of data[0,0].
		playerColorIndex = 0;
		int shapeIndex = getShapeIndex(s[0]);

		playerColor = themeColors[playerColorIndex];
		playerController.setColorAndShape(playerColor, playerColorIndex, shapeIndex);

	}

	public void destroyLevel()
	{
		// Objects already destroyed elsewhere compare equal to null in Unity and are skipped.
		foreach (GameObject obj in allObstacles)
		{
			if (obj != null)
			{
				Destroy(obj);
			}
		}

		// Rebuilds immediately from the saved level; CreateLevel replaces allObstacles with a new
		// list.
		CreateLevel();
	}
	
	/// <summary>
	/// Maps a letter to a prefab index, case-insensitive, for the compact format and the player
	/// shape. Unknown letters give 0, and this overload only returns 0 to 10.
	/// </summary>
	int getShapeIndex(char s){
		switch (s) {

			case 'K':
			case 'k':
				return 0;
			case 'C':
			case 'c':
				return 1;
			case 'D':
			case 'd':
				return 2;
			case 'U':
			case 'u':
				return 3;
			case 'S':
			case 's':
				return 4;
			case 'H':
			case 'h':
				return 5;
			case 'X':
			case 'x':
				return 6;
			case 'A':
			case 'a':
				return 7;
			case 'W':
			case 'w':
				return 8;
			case 'Z':
			case 'z':
				return 9;
			case 'Q':
			case 'q':
				return 10;
		}

		return 0;

	}

	/// <summary>
	/// The string form used by the v1 parser adds G, P and B for indexes 11 to 13; unknown input
	/// gives 0.
	/// </summary>
	int getShapeIndex(string s)
	{
		switch (s)
		{
			case "K":
			case "k":
				return 0;
			case "C":
			case "c":
				return 1;
			case "D":
			case "d":
				return 2;
			case "U":
			case "u":
				return 3;
			case "S":
			case "s":
				return 4;
			case "H":
			case "h":
				return 5;
			case "X":
			case "x":
				return 6;
			case "A":
			case "a":
				return 7;
			case "W":
			case "w":
				return 8;
			case "Z":
			case "z":
				return 9;
			case "Q":
			case "q":
				return 10;
			case "G":
			case "g":
				return 11;
			case "P":
			case "p":
				return 12;
			case "B":
			case "b":
				return 13;
			default: 
				return 0;
		}

	}



}
