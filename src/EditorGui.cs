/*
 * Draws an immediate-mode level editor for a tile-grid level held in a LevelConfig and writes
 * every edit straight into that object, calling the caller's save delegate after each change.
 * DrawEditor is the entry point for each GUI pass: it draws a header with row and scale buttons
 * and a mode selector, then either the options form (EditOptions) or the scrollable cell grid
 * (EditCells), where the palette, shift, row and lives tools act on cells. All state is static and
 * shared across passes: the selected mode, brush, scale, scroll position and several texture and
 * index caches built on first use. The shift, row and cell helpers read the level set by
 * OnLevelChanged, which must be called before them, while DrawEditor draws whichever level it is
 * handed.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;
public class EditorGui{

	/// <summary>
	/// Current tab. It changes only through the mode grid in DrawEditor, which maps the clicked
	/// index back through enumToMode.
	/// </summary>
	private static LevelEditorMode currentMode;
    /// <summary>
    /// Index of the tutorial step being edited. TutorialEditor checks it against the step count
    /// before use, because removing steps can leave it past the end.
    /// </summary>
    private static int tutorialStep;
	/// <summary>
	/// Shared by the options form and the cell grid, so switching modes keeps the last scroll
	/// offset.
	/// </summary>
	private static Vector2 scrollPosition;
    private static bool devMode;
    /// <summary>
    /// Texture cache keyed by strings built from brush, item, color and mode names. It is emptied
    /// by ReloadTextures.
    /// </summary>
    private static Dictionary<string,Texture2D> textures = new Dictionary<string,Texture2D>();

    /// <summary>
    /// Localized tab labels. Index i here matches enumToMode[i].
    /// </summary>
    private static string[] menuNames;
    private static string[] tutorialNames;
    /// <summary>
    /// Localized win condition labels, without WinCondition.None. Index i matches enumToWin[i].
    /// </summary>
    private static string[] winConditionTexts;

    /// <summary>
    /// The two maps turn a selection grid index into a WinCondition and back. UpdateTexts fills
    /// them together.
    /// </summary>
    private static DictionaryFixed<int,WinCondition> enumToWin;
    private static DictionaryFixed<WinCondition,int> winToEnum;

    /// <summary>
    /// The two maps turn a selection grid index into an editor mode and back, in the order given by
    /// GetAllowedEditorModes.
    /// </summary>
    private static DictionaryFixed<int, LevelEditorMode> enumToMode;
    private static DictionaryFixed<LevelEditorMode, int> modeToEnum;

	/// <summary>
	/// The brush, color and candy in use are copied from the parallel lists at selectedBrush each
	/// time the palette is drawn.
	/// </summary>
	private static BrushKind currentBrush;
	private static ColorKind currentBrushColor;
	private static int selectedBrush;
	/// <summary>
	/// Palette buttons. Entry i goes with brushKinds[i], brushColors[i] and brushCandies[i],
	/// because both AddBrush overloads append to all four lists together. A null value makes
	/// DrawPalette rebuild them.
	/// </summary>
	private static GUIContent[] brushes;
	private static List<BrushKind> brushKinds;
	private static List<ItemKind> brushCandies;
	private static List<ColorKind> brushColors;
	private static ItemKind currentBrushCandy;
	/// <summary>
	/// Zoom factor for the grid. The cell size is round(70 * cellScale), so 1.1 gives 77 pixels.
	/// </summary>
	private static float cellScale = 1f;
	
	/// <summary>
	/// Per item kind caches for the color picker: one texture for each ColorKind value, plus the
	/// index maps that tie a grid slot to its color.
	/// </summary>
	private static Dictionary<ItemKind, List<Texture>> countKindsColor = new Dictionary<ItemKind, List<Texture>>();
	private static Dictionary<ItemKind, Dictionary<ColorKind,int>> kindToIntColor = new Dictionary<ItemKind, Dictionary<ColorKind,int>>();
	private static Dictionary<ItemKind, Dictionary<int,ColorKind>> intToKindColor = new Dictionary<ItemKind, Dictionary<int,ColorKind>>();
    private static Dictionary<ItemKind, Texture[]> countKindsColorArray = new Dictionary<ItemKind, Texture[]>();
	
	/// <summary>
	/// Item kind picker cache, built once by EditItemKind from GetAllowedItemKindsForTarget and
	/// shared by every caller.
	/// </summary>
	private static List<Texture> countKinds;
	private static Dictionary<ItemKind,int> kindToInt;
	private static Dictionary<int, ItemKind> intToKind;
	private static Texture[] countKindsArray;

    /// <summary>
    /// Level used by the shift, row and cell helpers. It is set by OnLevelChanged.
    /// </summary>
    internal static LevelConfig level;
    /// <summary>
    /// Alias for level. Every offset and row operation reads through it.
    /// </summary>
    private static LevelConfig currentSection { get { return level; } }

    /// <summary>
    /// Builds the localized labels and index maps once, before the class is first used.
    /// </summary>
    static EditorGui()
    {
        UpdateTexts();
    }
    
    /// <summary>
    /// Builds localized labels and two-way index maps for the mode tabs and the win conditions.
    /// Each label key is a prefix plus the enum name, such as "Win" followed by the condition.
    /// Because WinCondition.None is skipped, the counter only advances on kept values, so grid
    /// index 0 is the first condition after None.
    /// </summary>
    private static void UpdateTexts()
    {
        var menuNamesList = new List<string>();
        
        enumToMode = new DictionaryFixed<int, LevelEditorMode>();
        modeToEnum = new DictionaryFixed<LevelEditorMode, int>();

        var i = 0;
        foreach (var mode in GetAllowedEditorModes())
        {
            var text = string.Format("Editor{0}", mode);
            menuNamesList.Add(Localization.Get(text));
            enumToMode[i] = mode;
            modeToEnum[mode] = i;
            i++;
        }
        menuNames = menuNamesList.ToArray();

        var winConditionTextsList = new List<string>();
        
        enumToWin = new DictionaryFixed<int, WinCondition>();
        winToEnum = new DictionaryFixed<WinCondition, int>();

        i = 0;
        foreach (WinCondition winCondition in Enum.GetValues(typeof(WinCondition)))
        {
            if (winCondition != WinCondition.None)
            {
                var text = string.Format("Win{0}", winCondition);
                winConditionTextsList.Add(Localization.Get(text));
                enumToWin[i] = winCondition;
                winToEnum[winCondition] = i;
                i++;
            }
        }
        winConditionTexts = winConditionTextsList.ToArray();
    }
 

	/// <summary>
	/// Appends one palette entry, with its texture taken from a prefab and cached under brush,
	/// candy and color. With removeNull true, an entry without a texture is dropped. Otherwise it
	/// falls back to a localized text label: the candy name for Candy brushes, the candy value read
	/// as a CellKind for Jelly, and the brush name for the rest. The four lists grow together,
	/// which keeps their indices aligned.
	/// </summary>
	private static void AddBrush(List<GUIContent> brushList, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs, GameObject prefab, BrushKind brush, ItemKind candy = ItemKind.None, ColorKind color = ColorKind.Random ,bool removeNull = false) {
		var texture = GetTexture(() => prefab, brush + "x"+candy + "x" + color, prefabs,getTexture2D);
		if(texture == null && removeNull){
			return;
		}
		var name = brush == BrushKind.Candy ? candy.ToString() : (brush == BrushKind.Jelly ? ((CellKind)candy).ToString() : brush.ToString());
		var content = texture == null ? new GUIContent(Localization.Get(name)) : new GUIContent(texture);
		brushList.Add (content);
		brushKinds.Add (brush);
		brushColors.Add (color);
		brushCandies.Add (candy);
	}
    
    /// <summary>
    /// Same as the other overload, but the texture is already resolved. The text fallback always
    /// uses the brush name.
    /// </summary>
    private static void AddBrush(List<GUIContent> brushList, Texture2D texture, BrushKind brush, ItemKind candy = ItemKind.None, ColorKind color = ColorKind.Random ,bool removeNull = false) {
        if(texture == null && removeNull){
			return;
		}
		var content = texture == null ? new GUIContent(Localization.Get(brush.ToString())) : new GUIContent(texture);
		brushList.Add (content);
		brushKinds.Add (brush);
		brushColors.Add (color);
		brushCandies.Add (candy);
    }

#region drawing

	/// <summary>
	/// Header layout, top to bottom: level name, row buttons with Scale+ and Scale-, the mode tabs,
	/// then an optional tutorial strip and custom header. headerSize adds up their heights (50 plus
	/// addHeight, 30 more for the tutorial strip) so EditCells can start its scroll view below
	/// them. Each Scale press multiplies or divides cellScale by 1.1.
	/// </summary>
	public static void DrawEditor(LevelConfig level, Vector2 rectSize, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs, Action save, int addHeight, GUISkin skin) {
        int headerSize = addHeight + 50;
        GUILayout.BeginVertical();
		GUILayout.Label(level.FullName);
		GUILayout.BeginHorizontal();
		DrawMainButtons(level, save);
		if (GUILayout.Button(Localization.Get("Scale+"))) {
			cellScale *= (11f/10f);
		}
		if (GUILayout.Button(Localization.Get("Scale-"))) {
			cellScale /= (11f/10f);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// Turns the current mode into a tab index, lets the user pick a tab, and maps the chosen
		// index back into currentMode.
		int modeIndex;
		modeToEnum.TryGetValue(currentMode, out modeIndex);
		var mode = GUILayout.SelectionGrid( modeIndex,menuNames,menuNames.Length);
		enumToMode.TryGetValue(mode, out currentMode);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
        if (currentMode == LevelEditorMode.Tutorial) {
            headerSize += 30;
            DrawTutorialHeader(level);
        }
        
        headerSize += DrawCustomHeader(save);
		GUILayout.EndVertical();
		switch (currentMode) {
			case LevelEditorMode.Options:
                EditOptions(level, save,getTexture2D,prefabs);
				break;
			default:
                // The given skin is applied only for the cell grid. The options form keeps the
                // skin that was active.
                GUI.skin = skin;
                EditCells(level,rectSize,getTexture2D,prefabs,save, headerSize);
				break;
		}
	}
    
    /// <summary>
    /// The "+" button adds a tutorial step with one blank TutorialCell for each row and column of
    /// the level. The "-" button removes the last step.
    /// </summary>
    private static void DrawTutorialHeader(LevelConfig level)
    {
		if (level.tutorial == null) {
			level.tutorial = new List<TutorialStep>();
		}
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("+")) {
			var step = new TutorialStep { rows = new List<TutorialRow> () };
			for (var i=0; i<currentSection.numberOfRows; i++) {
				var columns = GetNumberOfColumnsForRow (i);
				var row = new TutorialRow { cells = new List<TutorialCell> (columns) };
				for(var j=0; j<columns; j++) {
					row.cells.Add(new TutorialCell());
				}
				step.rows.Add(row);
			}

			level.tutorial.Add (step);
		}
		// The button is evaluated before the count test, so "-" is drawn even when the list is
		// empty and the test only stops the removal.
		if (GUILayout.Button("-") && level.tutorial.Count > 0) {
			level.tutorial.RemoveAt(level.tutorial.Count - 1);
		}
		// Step labels "1" to "n" are rebuilt only when the step count changes.
		if(tutorialNames == null || tutorialNames.Length != level.tutorial.Count) {
            tutorialNames = new string[level.tutorial.Count];
            for (var i=0; i<level.tutorial.Count; i++) {
				tutorialNames[i] = string.Format(i + 1 + "");
			}
        }
		tutorialStep = GUILayout.SelectionGrid(tutorialStep, tutorialNames,tutorialNames.Length);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

    /// <summary>
    /// Draws the options form inside a scroll view. Each field writes its value into the level and
    /// saves only when that value changes.
    /// </summary>
    private static void EditOptions(LevelConfig level, Action save, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs) {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.BeginVertical();
        // Author, email and description go through Utils.LimitLength with limits of 40, 50 and
        // 200.
        StringField("LevelAuthor", ref level.author, save, x => Utils.LimitLength(x, 40));
        StringField("LevelAuthorEmail", ref level.authorEmail, save, x => Utils.LimitLength(x, 50));
        StringField("LevelDescription", ref level.description, save, x => Utils.LimitLength(x, 200));
        IntField("EditorMoveLimit", ref level.MoveLimit, save);
        IntField("EditorTimeLimit", ref level.TimeLimit, save);
        EditOptionCustom(level, save);
        IntField("EditorNumberOfColors", ref level.numberOfColours, save, LimitNumberOfColors);
        IntField("EditorTargetScore", ref level.TargetScore, save);
        IntField("EditorTargetScore2", ref level.TargetScore2, save);
        IntField("EditorTargetScore3", ref level.TargetScore3, save);
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("EditorWinCondition"));
        int winConditionIndex;
        // The grid has three labels per row. A click that picks the condition already set does not
        // save.
        winToEnum.TryGetValue(level.WinCondition, out winConditionIndex);
        var winCondition = GUILayout.SelectionGrid(winConditionIndex, winConditionTexts, 3);
        WinCondition newWinCondition;
        enumToWin.TryGetValue(winCondition, out newWinCondition);
        if (newWinCondition != level.WinCondition) {
            level.WinCondition = newWinCondition;
            save();
        }
        GUILayout.EndHorizontal();
        EditOptionsPostCustom(level, save, getTexture2D, prefabs);
        GUILayout.EndVertical();
        GUILayout.EndScrollView();
	}

	/// <summary>
	/// Edits a list of item counts. Each entry gets a "-" button, a count field and its kind and
	/// color pickers.
	/// </summary>
	private static void EditItemCount(string caption, List<ItemCount> items, Action save, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs) {
		GUILayout.Label(Localization.Get(caption));
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("+")){
			items.Add(new ItemCount());
			save();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		foreach(var item in items){
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("-")){
				// Removing an entry changes the list during the foreach, so the loop stops at once
				// and the rest of the list is drawn on the next pass.
				items.Remove(item);
				save();
				break;
			}
            IntField("Count", ref item.Count, save);
		    GUILayout.FlexibleSpace();
		    GUILayout.EndHorizontal();
			EditItemKind(getTexture2D, prefabs, ref item.ItemKind, save);
			EditItemColor(getTexture2D, prefabs, item.ItemKind, ref item.Color, save);
		}
	}
    
    /// <summary>
    /// Same layout as EditItemCount, with an extra Interval field for each generator entry.
    /// </summary>
    private static void EditItemGenerator(string caption, List<ItemGeneratorConfig> items, Action save, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs) {
		GUILayout.Label(Localization.Get(caption));
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("+")){
			items.Add(new ItemGeneratorConfig());
			save();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		foreach(var item in items){
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("-")){
				items.Remove(item);
				save();
				break;
			}
            IntField("Count", ref item.Count, save);
            IntField("Interval", ref item.Interval, save);
		    GUILayout.FlexibleSpace();
		    GUILayout.EndHorizontal();
			EditItemKind(getTexture2D, prefabs, ref item.ItemKind, save);
			EditItemColor(getTexture2D, prefabs, item.ItemKind, ref item.ColorKind, save);
		}
	}
    
	/// <summary>
	/// Draws a color picker only for item kinds where CandyHelper.HasColor is true. The first time
	/// a kind is shown, it builds one texture for every ColorKind value and index maps in enum
	/// order. Later passes reuse the cached arrays. The grid has five buttons per row.
	/// </summary>
	private static void EditItemColor(Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs, ItemKind kind, ref ColorKind color, Action save) {
		if (CandyHelper.HasColor (kind)) {
			List<Texture> textures;
			Dictionary<ColorKind,int> colorKindtoInt;
			Dictionary<int,ColorKind>  intToColorKind;
            Texture[] textureArray;
			if (!countKindsColor.TryGetValue (kind,out textures)) {
                textures = new List<Texture>();
				countKindsColor[kind] = textures;

				colorKindtoInt = new Dictionary<ColorKind, int>();
				kindToIntColor[kind] = colorKindtoInt;
				
				intToColorKind = new Dictionary<int, ColorKind>();
				intToKindColor[kind] = intToColorKind; 
				
				var i = 0;
				foreach (ColorKind kindColor in Enum.GetValues(typeof(ColorKind))) {
                    // k1 gives the lambda its own copy of the loop value.
                    var k1 = kindColor;
					textures.Add(GetTexture(() => prefabs.GetPrefab(kind,k1), "EditItemColor" + kind + "x" + kindColor,prefabs,getTexture2D));
					colorKindtoInt [kindColor] = i;
					intToColorKind [i] = kindColor;
					
					i++;
				}
                textureArray = textures.ToArray();
                countKindsColorArray[kind] = textureArray;
			} else {
                colorKindtoInt = kindToIntColor[kind];
                intToColorKind = intToKindColor[kind];
                textureArray = countKindsColorArray[kind];
            }
			GUILayout.BeginHorizontal();
			int c;
			colorKindtoInt.TryGetValue(color,out c);
			var newColor = GUILayout.SelectionGrid(c, textureArray,5);
			ColorKind newColorKind;
			intToColorKind.TryGetValue(newColor,out newColorKind);
			// Only a real change is written and saved.
			if (newColorKind != color) {
				color = newColorKind;
				save();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
	}
	

	/// <summary>
	/// Picks an item kind, shown with its prefab image. Despite its name, the ref parameter color
	/// holds an ItemKind. The cached arrays follow GetAllowedItemKindsForTarget, so nine entries
	/// make two rows of five.
	/// </summary>
	private static void EditItemKind(Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs, ref ItemKind color, Action save) {
		if (countKinds == null) {
			countKinds = new List<Texture> ();
			kindToInt = new Dictionary<ItemKind, int> ();
			intToKind = new Dictionary<int, ItemKind> ();

			var kinds = GetAllowedItemKindsForTarget();
			var i = 0;
			foreach (ItemKind kind in kinds) {
                var k1 = kind;
				countKinds.Add (GetTexture (() => prefabs.GetPrefab (k1, ColorKind.Random,true), "EditItemKind" + kind, prefabs, getTexture2D));
				kindToInt [kind] = i;
				intToKind [i] = kind;

				i ++;
			}
			countKindsArray = countKinds.ToArray ();
		} 
		GUILayout.BeginHorizontal();
		int c;
		kindToInt.TryGetValue(color,out c);
		var newColor = GUILayout.SelectionGrid(c, countKindsArray,5);
		ItemKind newKind;
		intToKind.TryGetValue(newColor,out newKind);
		if (newKind != color) {
			color = newKind;
			save();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

    /// <summary>
    /// Labelled integer text box. It parses only when the text changes. int.TryParse sets the value
    /// to 0 on failure, so typing "12a" gives 0. check then adjusts it, for example
    /// LimitNumberOfColors turns 0 into 4, and save runs if given. Outside the Unity editor a
    /// leading flexible space pushes the field to the right. With wordWrap false, a trailing space
    /// is added as well.
    /// </summary>
    public static void IntField(string caption, ref int value, Action save, Func<int, int> check = null, bool wordWrap = true) {
		GUILayout.BeginHorizontal();
		if (!Application.isEditor) {
			GUILayout.FlexibleSpace();
		}
		var oldText = value.ToString();
	    GUILayout.Label(Localization.Get(caption));
		var text = GUILayout.TextField(oldText);
		if(oldText != text){
			int.TryParse(text,out value);
		    if (check != null) {
		        value = check(value);
		    }
            if (save != null) {
                save();
            }
		}
		if (!wordWrap) {
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Labelled toggle. It writes and saves only when the checked state flips.
    /// </summary>
    public static void BoolField(string caption, ref bool value, Action save) {
		GUILayout.BeginHorizontal();
		if (!Application.isEditor) {
			GUILayout.FlexibleSpace();
		}
		var oldValue = value;
		var newValue = GUILayout.Toggle(oldValue,Localization.Get(caption));
		if(oldValue != newValue){
			value = newValue;
			if (save != null) {
				save();
			}
		}
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Float version of IntField. On a parse failure float.TryParse leaves 0 before check runs.
	/// </summary>
	public static void FloatField(string caption, ref float value, Action save, Func<float, float> check = null) {
		GUILayout.BeginHorizontal();
		if (!Application.isEditor) {
			GUILayout.FlexibleSpace();
		}
		var oldText = value.ToString();
	    GUILayout.Label(Localization.Get(caption));
		var text = GUILayout.TextField(oldText);
		if(oldText != text){
			float.TryParse(text,out value);
		    if (check != null)
		    {
		        value = check(value);
		    }
            if (save != null)
            {
                save();
            }
		}
		GUILayout.EndHorizontal();
    }

    /// <summary>
    /// The edited text goes through check before it is stored. save runs only when the text changed
    /// in this pass.
    /// </summary>
    public static void StringField(string caption, ref string value, Action save, Func<string, string> check = null) {
		GUILayout.BeginHorizontal();
		if (!Application.isEditor) {
			GUILayout.FlexibleSpace();
		}
		var oldText = value.ToString();
	    GUILayout.Label(Localization.Get(caption));
		var text = GUILayout.TextField(oldText);
		if(oldText != text){
			value = text;
		    if (check != null)
		    {
		        value = check(value);
		    }
            if (save != null)
            {
                save();
            }
		}

		GUILayout.EndHorizontal();
    }

	/// <summary>
	/// Returns the cached texture for key. On a miss it runs getObj and renders the object through
	/// getTexture2D. The result is cached only when prefabs and the object are both non-null, so a
	/// missing prefab is retried on later calls and returns null meanwhile.
	/// </summary>
	private static Texture2D GetTexture(Func<GameObject> getObj, string key, GamePrefabs prefabs, Func<GameObject, Texture2D> getTexture2D) {
		Texture2D texture;
		if (!textures.TryGetValue (key, out texture)) {
			if (prefabs != null) {
				var obj = getObj ();
				if (obj != null) {
					texture = getTexture2D(obj);
					textures.Add(key, texture);
				}
			}
		}
		return texture;
	}
	
	/// <summary>
	/// Draws the brush palette at the right edge, paletteWidth wide. Its height is the row count
	/// rounded up times cellSize: 30 brushes at 7 per row give (30+6)/7 = 5 rows. The chosen index
	/// then picks the brush kind, color and candy from the parallel lists.
	/// </summary>
	private static void DrawPalette(LevelConfig level, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs, int cellSize, int paletteWidth, int brushPerRow, Vector2 rectSize){
		if (brushes == null) {
			FillBushes(getTexture2D, prefabs);
		}
		if (brushes != null) {
			selectedBrush = GUI.SelectionGrid(new Rect(rectSize.x - paletteWidth, 0, paletteWidth, (brushes.Length+brushPerRow-1)/brushPerRow*cellSize),selectedBrush,brushes, brushPerRow);
			currentBrush = brushKinds[selectedBrush];
			currentBrushColor = brushColors[selectedBrush];
			currentBrushCandy = brushCandies[selectedBrush];
		}
	}
	

	/// <summary>
	/// Four arrow buttons in a cross to the right of the grid. With 7 columns and 70-pixel cells,
	/// "→" sits at x = 10.5 × 70 = 735. Each press shifts the view and saves.
	/// </summary>
	private static void ShiftButtons (Action save, int cellSize)
	{
		if (GUI.Button (new Rect ((MaxNumberOfColumns+(3.5f)) * cellSize, cellSize * 1.25f, 32, 32), "→")) {
			ShiftRight ();
			save();
		}

		if (GUI.Button (new Rect ((MaxNumberOfColumns+(2.5f)) * cellSize, cellSize * 1.25f, 32, 32), "←")) {
			ShiftLeft ();
			save();
		}

		if (GUI.Button (new Rect ((MaxNumberOfColumns+(3.0f)) * cellSize, cellSize * 0.75f, 32, 32), "↑")) {
			ShiftUp ();
			save();
		}
		
		if (GUI.Button (new Rect ((MaxNumberOfColumns+(3.0f)) * cellSize, cellSize * 1.75f, 32, 32), "↓")) {
			ShiftDown ();
			save();
		}
	}

	/// <summary>
	/// Moves the content right. While offsetX is positive, lowering it is enough. At 0, a default
	/// cell is inserted at the front of every row, pushing all existing cells one column right.
	/// </summary>
	public static void ShiftRight ()
	{
		if (currentSection.offsetX > 0) {
			currentSection.offsetX --;
		} else {
			foreach (var row in currentSection.rows) {
				row.cells.Insert(0, LevelConfigBoard.GetDefaultCell());
			}
		}
	}
	
	/// <summary>
	/// Moves the view one column right. When the right edge reaches the end of row 0, a default
	/// cell is added to every row. With 7 columns, offsetX 1 and 8 cells in row 0: 7 + 1 &gt;= 8,
	/// so each row grows to 9.
	/// </summary>
	public static void ShiftLeft ()
	{
		currentSection.offsetX ++;
		if (GetNumberOfColumnsForRow (0) + currentSection.offsetX >= currentSection.rows [0].cells.Count) {
			foreach (var row in currentSection.rows) {
				row.cells.Add(LevelConfigBoard.GetDefaultCell());
			}
		}
	}

    /// <summary>
    /// The view moves down by lowering offsetY. At 0 an empty row is inserted on top, and PadRows
    /// fills it, and any short row, with default cells up to the visible width plus offsetX.
    /// </summary>
    public static void ShiftDown()
    {
        if (currentSection.offsetY > 0) {
            currentSection.offsetY--;
        } else {
            var row = new Row { cells = new List<CellConfig>() };
            currentSection.rows.Insert(0, row);
        }
        PadRows();
    }

    /// <summary>
    /// Fills every row from offsetY with default cells up to the visible width plus offsetX.
    /// </summary>
    private static void PadRows()
    {
        // Starts at offsetY, so rows above the view are not padded.
        for (var i = currentSection.offsetY; i < currentSection.rows.Count; i++) {
            while (currentSection.rows[i].cells.Count < GetNumberOfColumnsForRow(i) + currentSection.offsetX) {
                currentSection.rows[i].cells.Add(LevelConfigBoard.GetDefaultCell());
            }
        }
    }
	
	/// <summary>
	/// Moves the view one row down. Since FixedHeight is true, empty rows are appended while
	/// offsetY plus numberOfRows is at least the row count. With 9 visible rows, 10 stored and
	/// offsetY now 1, one row is added, making 11. PadRows then fills the new rows with default
	/// cells.
	/// </summary>
	public static void ShiftUp ()
	{
		currentSection.offsetY ++;
	    while (FixedHeight() && (currentSection.offsetY + currentSection.numberOfRows) >= currentSection.rows.Count) {
            var row = new Row {cells = new List<CellConfig>()};
	        currentSection.rows.Add(row);
	    }
		PadRows();
	}

	/// <summary>
	/// Gives every empty or Normal cell of visible row `row` a Normal item with a random color.
	/// Random.Range with ints excludes the upper bound, so with 5 colours the color value is 1 to
	/// 5. Other items are left alone.
	/// </summary>
	public static void RandomizeRow(int row, int numberOfColours) {
		foreach(var cell in currentSection.rows[row+currentSection.offsetY].cells){
			if (cell.startItem == ItemKind.None || cell.startItem == ItemKind.Normal) {
				cell.startItem = ItemKind.Normal;
				cell.startColor = (ColorKind) (UnityEngine.Random.Range(1,numberOfColours+1));
			}
		}
	}

	/// <summary>
	/// Row i counts from the top of the view, so offsetY is added before the row is looked up.
	/// </summary>
	public static void ClearRow(int i) {
		foreach(var cell in currentSection.rows[i+currentSection.offsetY].cells){
			cell.Clear();
		}
	}
	public static void SetDefaultRow(int i) {
		foreach(var cell in currentSection.rows[i+currentSection.offsetY].cells){
			cell.SetDefault();
		}
	}

	/// <summary>
	/// Draws the R (randomize), C (clear) and ? (default) buttons for visible row y, half a cell
	/// apart, starting half a cell past columnCount. Each press saves.
	/// </summary>
	private static void RowButtons (LevelConfig level, Action save, int columnCount, int cellSize, int y)
	{
		if (GUI.Button (new Rect ((columnCount + 0.5f) * cellSize,
				                  cellSize * (y+0.25f), 32, 32), "R")) {
			RandomizeRow (y,level.numberOfColours);
			save();
		}
		
		if (GUI.Button (new Rect ((columnCount + 1.0f) * cellSize, cellSize * (y+0.25f), 32, 32), "C")) {
			ClearRow(y);
			save();
		}
		
		if (GUI.Button (new Rect ((columnCount + 1.5f) * cellSize, cellSize * (y+0.25f), 32, 32), "?")) {
			SetDefaultRow(y);
			save();
		}
	}

    /// <summary>
    /// Shows the "visible" and "can move" toggles of the selected tutorial step for cell (x, y). It
    /// first checks that the step, row and cell exist, because steps keep the grid size they were
    /// created with. Unavailable cells get no toggles.
    /// </summary>
    private static void TutorialEditor(LevelConfig level, Action save, Color originalColor, int y, int x, CellConfig cell, int left, int top, int cellSize)
    {
        GUI.backgroundColor = originalColor;
        if (tutorialStep < level.tutorial.Count && level.tutorial[tutorialStep].rows.Count > y && level.tutorial[tutorialStep].rows[y].cells.Count > x) {
            // r is built before top moves, so "visible" sits at the cell top and "can move" 20
            // pixels below it.
            var r = new Rect(left, top, cellSize, 15);
            var tutorialCell = level.tutorial[tutorialStep].rows[y].cells[x];
            if (cell.isAvalable) {
                top += 20;
                var newIsVisible = GUI.Toggle(r, tutorialCell.isVisible, "visible");
                if (tutorialCell.isVisible != newIsVisible) {
                    tutorialCell.isVisible = newIsVisible;
                    save();
                }

                r = new Rect(left, top, cellSize, 15);
                var newCanMove = GUI.Toggle(r, tutorialCell.canMove, "can move");
                if (tutorialCell.canMove != newCanMove) {
                    tutorialCell.canMove = newCanMove;
                    save();
                }
            }
        }
    }
#endregion
    /// <summary>
    /// Drops the palette and the string-keyed texture cache. Both are rebuilt on the next draw.
    /// </summary>
    public static void ReloadTextures() {
		brushes = null;
		textures.Clear ();
	}

	/// <summary>
	/// Returns the cell at a view position. The position must first lie inside numberOfRows by
	/// numberOfColumns, and after adding the offsets it must lie inside the stored rows. Otherwise
	/// the result is null. With offsetX 2, column 1 reads cells[3].
	/// </summary>
	public static CellConfig GetCell(int column, int row) {
		var x = column;
		var y = row;

		if (y < 0 || x < 0 || y >= currentSection.numberOfRows || x >= currentSection.numberOfColumns) {
			return null;
		}

		x += currentSection.offsetX;
		y += currentSection.offsetY;
		if (y < 0 || x < 0 || y >= currentSection.rows.Count || x >= currentSection.rows[y].cells.Count) {
			return null;
		}

		return currentSection.rows [y].cells [x];
	}
	
	/// <summary>
	/// True when the inclusive ranges [a1, a2] and [b1, b2] overlap. [2,3] and [3,4] give max 3 and
	/// min 3, so they overlap. [0,1] and [2,2] give 2 and 1, so they do not.
	/// </summary>
	private static bool Crosses (int a1, int a2 , int b1, int b2) {
		var max = Math.Max (a1, b1);
		var min = Math.Min (a2, b2);
		return max <= min;
	}
	
	/// <summary>
	/// Makes room for a kind that may span several cells anchored at (column, row). It returns
	/// false if the footprint runs past the visible grid. Otherwise it clears the covered cells
	/// other than the anchor, then clears every other item whose footprint overlaps the new one,
	/// and returns true. ItemKind.None always passes without changes.
	/// </summary>
	public static bool CheckItem (int column, int row, ItemKind kind) {

		if (kind != ItemKind.None) {
			int width, height;
			CandyHelper.GetCandyDimensions (kind, out width, out height);
			
			if (column + width > currentSection.numberOfColumns || row + height > currentSection.numberOfRows) {
				return false;
			}
			
			for (var dx = 0; dx < width; dx++) {
				for (var dy = 0; dy < height; dy++) {
					if (dx != 0 || dy != 0) {
						var c = GetCell (column + dx, row + dy);
						if (c != null) {
							c.Clear();
						}
					}
				}
			}
			
			for (var r=0; r< currentSection.numberOfRows; r++) {
				for (var col=0; col<GetNumberOfColumnsForRow(r); col++) {
					if (col != column || r != row) {
						var c = GetCell (col, r);
						if (c.startItem != ItemKind.None) {
							int h, w;
							CandyHelper.GetCandyDimensions (c.startItem, out w, out h);
							if (Crosses (column, column + width-1, col, col + w - 1) && Crosses (row, row + height - 1, r, r + h - 1)) {
								c.Clear();
							}
						}
					}
				}
			}

			
		}
		return true;
	}

	
	/// <summary>
	/// Builds the palette in a fixed order: every candy kind in every color (dropping those without
	/// a texture), then the cell, overlay and special brushes. Those are always kept and fall back
	/// to text labels. The order fixes the brush indices in use.
	/// </summary>
	private static void FillBushes(Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs) {
		var brushList = new List<GUIContent> ();
		brushKinds = new List<BrushKind> ();
		brushColors = new List<ColorKind> ();
		brushCandies = new List<ItemKind> ();
		var candiesKind = new List<ItemKind>{
			ItemKind.Normal, ItemKind.Cage, ItemKind.Bomb,
				ItemKind.Key, ItemKind.Lock, ItemKind.Harvest,
			ItemKind.VericalEffect, ItemKind.HorizontalEffect, ItemKind.QuadEffect,
			ItemKind.StarEffect
		};

        foreach (var kind in candiesKind) {
            foreach (ColorKind color in Enum.GetValues(typeof(ColorKind))) {
                var texture = GetEditorTexture(prefabs, getTexture2D, kind, color);
                AddBrush (brushList, texture, BrushKind.Candy, kind, color, true);
            }
        }
		AddBrush (brushList, getTexture2D, prefabs, null, BrushKind.NoJelly, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Jelly, true), BrushKind.Jelly, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Jelly2, true), BrushKind.Jelly2, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Chocolate, true), BrushKind.Chocolate, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.MovingJelly, true), BrushKind.MovingJelly, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.GetPrefab(ItemKind.Creme, ColorKind.Random, true), BrushKind.Candy, ItemKind.Creme, ColorKind.Random);        
		AddBrush (brushList, getTexture2D, prefabs, prefabs.GetPrefab(ItemKind.Creme2, ColorKind.Random, true), BrushKind.Candy, ItemKind.Creme2, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.cagePrefab, BrushKind.Cage, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.passable, BrushKind.Pasable, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.available, BrushKind.Available, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, prefabs.Collector, BrushKind.Collector, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, null, BrushKind.Empty, ItemKind.None, ColorKind.Random);
		AddBrush (brushList, getTexture2D, prefabs, null, BrushKind.Default, ItemKind.None, ColorKind.Random);
		
		brushes = brushList.ToArray ();
	}

	/// <summary>
	/// Prefers the editor texture supplied by prefabs. Otherwise it renders the prefab for the kind
	/// and color, cached under kind and color.
	/// </summary>
	private static Texture2D GetEditorTexture(GamePrefabs prefabs, Func<GameObject,Texture2D> getTexture2D, ItemKind kind, ColorKind color) {
		var texture = prefabs.GetEditorTexture (kind, color);
		if (texture != null) return texture;
		
		var prefab = prefabs.GetPrefab (kind, color);
		var result = GetTexture (() => prefab, kind + "x" + color, prefabs, getTexture2D);
		return result;
	}

    /// <summary>
    /// Applies a brush to one cell. The Available brush toggles availability. The Pasable brush
    /// toggles passability and makes the cell unavailable. Every other brush makes the cell
    /// available first.
    /// </summary>
    private static void PainCell(CellConfig cell, BrushKind brush, ItemKind candy, ColorKind color)
    {
        if (brush == BrushKind.Available) {
            cell.isAvalable = !cell.isAvalable;
        } else if (brush == BrushKind.Pasable) {
            cell.isPassable = !cell.isPassable;
            cell.isAvalable = false;
        } else {
            cell.isAvalable = true;
            switch (brush) {
                case BrushKind.None:
                    cell.Clear();
                    break;
                case BrushKind.Cage:
                    cell.cage = !cell.cage;
                    break;
                case BrushKind.Collector:
                    cell.collector = !cell.collector;
                    break;
                case BrushKind.Empty:
                    cell.startItem = ItemKind.None;
                    break;
                case BrushKind.NoJelly:
                    cell.cellKind = CellKind.Normal;
                    break;
                case BrushKind.Jelly:
                    cell.cellKind = CellKind.Jelly;
                    break;
                case BrushKind.Jelly2:
                    cell.cellKind = CellKind.Jelly2;
                    break;
                case BrushKind.Chocolate:
                    // Chocolate cycles in three steps: a chocolate cell becomes Normal, else a set
                    // chocolate flag is cleared, else the cell starts with a Chocolate item.
                    if (cell.cellKind == CellKind.Chocolate) {
                        cell.cellKind = CellKind.Normal;
                    } else if (cell.chocolate) {
                        cell.chocolate = false;
                    } else {
                        cell.startItem = ItemKind.Chocolate;
                    }
                    break;
                case BrushKind.MovingJelly:
                    cell.cellKind = CellKind.MovingJelly;
                    break;
                case BrushKind.Candy:
                    cell.startItem = candy;
                    cell.startColor = color;
                    // When IsCellOverCandy reports the cell layer covers the new candy, the cell
                    // kind is reset to Normal.
                    if (cell.IsCellOverCandy()) {
                        cell.cellKind = CellKind.Normal;
                    }
                    break;
                case BrushKind.Default:
                    cell.Clear();
                    cell.startItem = ItemKind.Normal;
                    cell.startColor = ColorKind.Random;
                    break;
                default:
                    Debug.LogError("Unknown currentBrush " + brush);
                    break;
            }
        }
    }
    
    private static void EditOptionCustom(LevelConfig level, Action save) {
        // Columns are limited to 1 through 9. Before saving, PadRows gives the rows the new columns.
        IntField("EditorNumberOfColumns", ref level.numberOfColumns, () => { PadRows(); save(); }, x => Mathf.Clamp(x, 1, 9));
    }
    
    /// <summary>
    /// Drawn after the win condition: target candies, item generators, then the item kind picker
    /// for level.follow.
    /// </summary>
    private static void EditOptionsPostCustom(LevelConfig level, Action save, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs) {
        EditItemCount("TargetCandies", level.TargetCandies, save, getTexture2D, prefabs);
        EditItemGenerator("ItemGenerator", level.ItemGenerator, save, getTexture2D, prefabs);
		GUILayout.Label(Localization.Get("Follow"));
        EditItemKind(getTexture2D, prefabs, ref level.follow, save);
    }
    

	/// <summary>
	/// The order of this list sets the item kind grid slots, with None in slot 0.
	/// </summary>
	private static List<ItemKind> GetAllowedItemKindsForTarget() {
		var result = new List<ItemKind>();
		result.Add(ItemKind.None);
		result.Add(ItemKind.Normal);
		result.Add(ItemKind.Creme);
        result.Add(ItemKind.Creme2);
		result.Add(ItemKind.Harvest);
		result.Add(ItemKind.Cage);
		result.Add(ItemKind.Bomb);
		result.Add(ItemKind.Lock);
		result.Add(ItemKind.Chocolate);
		return result;
	}

	/// <summary>
	/// Makes a new scene object holding a LevelConfig, with rows × columns cells that are all
	/// available and start with a Normal item. It defaults to 9 rows by 7 columns.
	/// </summary>
	public static LevelConfig CreateNewLevel(int rows = 9, int columns = 7) {
		var levelObject = new GameObject("Level");
		var level = levelObject.AddComponent<LevelConfig>();
		level.numberOfColumns = columns;
		level.numberOfRows = rows;
        level.rows = new List<Row>();
        for (var i=0; i<rows; i++) {
			var row = new Row { cells = new List<CellConfig>() };
			for (var j=0; j<columns; j++) {
				var cell = new CellConfig{ isAvalable = true, startItem = ItemKind.Normal };
				row.cells.Add(cell);
			}
            level.rows.Add(row);
        }
        return level;
	}

	private static void EditCells(LevelConfig level, Vector2 rectSize, Func<GameObject,Texture2D> getTexture2D, GamePrefabs prefabs, Action save, int headerSize)
    {
		// Palette mode puts the palette, seven cells wide, on the right and narrows the grid view
		// to make room. Other modes widen the scroll content by 1.5 cells so the row buttons fit.
		var cellSize = Mathf.RoundToInt(70 * cellScale);
		var paletteWidth = 7 * cellSize;
		var paletteBrushPerRow = 7;
		if (currentMode == LevelEditorMode.Palette) {
			DrawPalette (level, getTexture2D, prefabs, cellSize, paletteWidth, paletteBrushPerRow, rectSize);
            scrollPosition = GUI.BeginScrollView(new Rect(0, headerSize, rectSize.x - paletteWidth, rectSize.y - headerSize),scrollPosition,new Rect(0, 0, MaxNumberOfColumns * cellSize, level.numberOfRows * cellSize),false,false);
		} else {
            scrollPosition = GUI.BeginScrollView(new Rect(0, headerSize, rectSize.x, rectSize.y - headerSize),scrollPosition,new Rect(0, 0, (MaxNumberOfColumns + 1.5f) * cellSize, level.numberOfRows * cellSize),false,false);
		}
		if (currentMode == LevelEditorMode.Shift) {
			ShiftButtons (save, cellSize);
		}
        for (var y = 0; y < level.numberOfRows; y++) {
			var columnCount = GetNumberOfColumnsForRow(y);
			if (currentMode == LevelEditorMode.Shift) {
				RowButtons (level, save, MaxNumberOfColumns, cellSize, y);
			}
            for (var x = 0; x < columnCount; x++) {
                var cell = level.GetCell(x,y);
                var left = x*cellSize;
                var top = y*cellSize;
                var cellKind = cell.cellKind;

                var jelly = GetTexture(() => prefabs.GetPrefab(cellKind, true),
                    cell.startItem + "x" + cell.startColor + "x" + cell.cellKind + "x" + currentMode + "xJelly", prefabs,
                    getTexture2D);
                var candy = GetEditorTexture(prefabs, getTexture2D, cell.startItem, cell.startColor);
                

                var originalColor = GUI.backgroundColor;

                // A clear background lets the labels and the invisible paint button show only
                // their textures. The original color is restored after each cell.
                GUI.backgroundColor = Color.clear;
                var r = new Rect(left, top, cellSize, cellSize);
                // Layers are drawn in order: the background, the jelly under the candy, the candy
                // stretched over its width × height cells, the jelly on top when IsJellyOverCandy
                // is true, then chocolate, cage and collector overlays.
                if (cell.isAvalable) {
                    int height, width;
                    CandyHelper.GetCandyDimensions(cell.startItem, out width, out height);
                    GUI.Label(r, new GUIContent(GetTexture(() => Utils.GetArrayElement(prefabs.playingObjectBackPrefab,0,true), "back",prefabs,getTexture2D)));
                    var jellyOverCandy = cell.IsJellyOverCandy();
                    if (!jellyOverCandy) {
                        GUI.Label(r, new GUIContent(jelly));
                    }
                    if (!cell.IsCellOverCandy()) {
                        GUI.Label(new Rect(left, top, cellSize * width, cellSize * height), new GUIContent(candy));
                    }
                    if (jellyOverCandy) {
                        GUI.Label(r, new GUIContent(jelly));
                    }
					if (cell.chocolate) {
						GUI.Label(r, new GUIContent(GetTexture(() => prefabs.chocolate, "chocolate",prefabs,getTexture2D)));
					}
					if (cell.cage) {
						GUI.Label(r, new GUIContent(GetTexture(() => prefabs.cagePrefab, "cage",prefabs,getTexture2D)));
					}
					if (cell.collector) {
						GUI.Label(r, new GUIContent(GetTexture(() => prefabs.Collector, "collector",prefabs,getTexture2D)));
					}
                } else {
                    if (cell.isPassable) {
                        GUI.Label(r, new GUIContent(GetTexture(() => prefabs.passable, "passable",prefabs,getTexture2D)));
                    } else {
                        GUI.Label(r, new GUIContent(GetTexture(() => prefabs.notPassable, "notpassable",prefabs,getTexture2D)));
                    }
                }
                switch (currentMode) {
                    case LevelEditorMode.Palette:
                        if (GUI.Button(new Rect(left, top, cellSize, cellSize), string.Empty)) {
                            // Candy brushes paint only if CheckItem says the item fits, and that
                            // check also clears anything it would overlap.
                            if (currentBrush != BrushKind.Candy || CheckItem(x, y, currentBrushCandy)) {
                                PainCell(cell, currentBrush, currentBrushCandy, currentBrushColor);
                                save();
                            }
                        }
                        break;
                    case LevelEditorMode.Tutorial:
                        TutorialEditor(level, save, originalColor, y, x, cell, left, top, cellSize);
                        break;
                    case LevelEditorMode.Lives:
                        GUI.backgroundColor = originalColor;
                        // Lives are edited only for Cage and Bomb items. The value is stored and
                        // saved only when the text parses and differs.
                        if (cell.startItem == ItemKind.Cage || cell.startItem == ItemKind.Bomb) {
                            var r1 = new Rect(left, top, 70, 15);
                            int intValue;
                            if (int.TryParse(GUI.TextField(r1, cell.lives.ToString()), out intValue) &&
                                intValue != cell.lives) {
                                cell.lives = intValue;
                                save();
                            }
                        }
                        break;
                }
                GUI.backgroundColor = originalColor;
            }
        }
        GUI.EndScrollView();

    }

	/// <summary>
	/// The order of this list sets the tab indices and labels built by UpdateTexts.
	/// </summary>
	private static List<LevelEditorMode> GetAllowedEditorModes() {
		var result = new List<LevelEditorMode> ();
		result.Add (LevelEditorMode.Palette);
		result.Add (LevelEditorMode.Shift);
		result.Add (LevelEditorMode.Lives);
		result.Add (LevelEditorMode.Options);
		return result;
	}
	
	/// <summary>
	/// Row+ and Row- call LevelConfig.AddRow and RemoveRow, then save.
	/// </summary>
	private static void DrawMainButtons(LevelConfig level, Action save)
    {
		if (GUILayout.Button("Row+")){
            level.AddRow();
            save();
		}
		if (GUILayout.Button("Row-")){
            level.RemoveRow();
            save();
		}
    }
    /// <summary>
    /// Keeps the colour count within 4 to 6, so 9 becomes 6.
    /// </summary>
    private static int LimitNumberOfColors(int x) {
        return Mathf.Clamp(x, 4, 6);
    }

    /// <summary>
    /// Every row has the same width, taken from the level set by OnLevelChanged.
    /// </summary>
    public static int GetNumberOfColumnsForRow(int row) {
        return level.numberOfColumns;
    }
    
    /// <summary>
    /// Always true, so ShiftUp always adds rows to keep enough below the view.
    /// </summary>
    private static bool FixedHeight() {
	    return true;
	}
    
    /// <summary>
    /// Sets the level that currentSection, GetCell and the shift helpers work on.
    /// </summary>
    public static void OnLevelChanged(LevelConfig level1) {
        level = level1;
    }

    public static int MaxNumberOfColumns { get { return level.numberOfColumns; } }

    /// <summary>
    /// Adds no header height.
    /// </summary>
    private static int DrawCustomHeader(Action save) {
        return 0;
    }
    
    private static void OnPlayCustom(GameLogic gl) {
    }
}
