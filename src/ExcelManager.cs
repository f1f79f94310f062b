/*
 * Converts level layouts between an .xlsx workbook under the Resources folder and scene objects,
 * with one worksheet per level. Start reads the sheet for a fixed level name. Row 2 of a sheet
 * holds the start and end line data. Each later row names an obstacle prefab, followed by columns
 * whose comma-separated values set its transform and add behaviour components. WriteExcel does the
 * reverse from the current level's obstacle list. The column order in cellArr and the value order
 * inside each cell must match in both methods for a written sheet to read back correctly.
 */
using System;
using UnityEngine;

using System.Data;
using System.IO;
using ExcelDataReader;

public class ExcelManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Start. Both ReadExcel and WriteExcel open the workbook through it.
	/// </summary>
	private string path;

	/// <summary>
	/// Taken from the level manager's current level in Start. WriteExcel reads its start and end
	/// lines and its obstacleList.
	/// </summary>
	public Level level;

	/// <summary>
	/// Column headers in sheet order. ReadExcel interprets column j of a data row as cellArr[j],
	/// and WriteExcel writes these names into row 1. The index increments in WriteExcel follow the
	/// same order.
	/// </summary>
	string[] cellArr = new string[] {
		"Name",
		"Position",
		"Rotation",
		"Scaling",
		"Airflow",
		"BlackHole",
		"ConveyorBelt",
		"Fire",
		"Hide",
		"Laser",
		"Move",
		"Obstacle",
		"Patrol",
		"Rotate",
		"Scale",
		"Shoot",
		"Teleporting",
		"SpriteRenderer"
	};

	/// <summary>
	/// Column letters for A1-style addresses in WriteExcel. For example, index 0 with obstacle 0
	/// gives "A" + 3 = "A3". The 18 columns in cellArr fit within these 26 letters.
	/// </summary>
	string[] columnIndex = new string[]{
		"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O",
		"P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z",
	};

	// Use this for initialization
	void Start () {
		path = Application.dataPath + "/Resources/Excel/Level.xlsx";
		level = GameManager.Instance.levelManager.currLevel;
		// Only the sheet named Level_1 is loaded here.
		ReadExcel("Level_1");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Loads the whole workbook into a DataSet and picks the table by sheet name. It instantiates a
	/// level template, then one obstacle prefab per data row under that template, configuring each
	/// from the row's cells.
	/// </summary>
	void ReadExcel(string _levelName) {
		using FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read);
		using IExcelDataReader excelDataReader = ExcelReaderFactory.CreateOpenXmlReader(fs);
		// AsDataSet is called without a configuration, so no row is used as column names. Rows[0]
		// is therefore the header row and Rows[1] is the start/end row.
		DataSet result = excelDataReader.AsDataSet();

		int columnCount = result.Tables[_levelName].Columns.Count;
		int rowCount = result.Tables[_levelName].Rows.Count;

		GameObject goTmp = Instantiate(Resources.Load<GameObject>("Prefab/Level/Level_template"));

		// Cell B2 holds "startY,endY,startSprite,endSprite", as written by WriteExcel. For
		// example, "-5,20,a,b" puts startLine at local y -5 and endLine at y 20, then loads
		// Images/a and Images/b.
		string[] startAndEndLine = result.Tables[_levelName].Rows[1][1].ToString().Split(',');
		goTmp.transform.Find("startLine").localPosition = new Vector2(0, float.Parse(startAndEndLine[0]));
		goTmp.transform.Find("endLine").localPosition = new Vector3(0, float.Parse(startAndEndLine[1]));
		goTmp.transform.Find("startLine").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/"+startAndEndLine[2]);
		goTmp.transform.Find("endLine").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/"+startAndEndLine[3]);

		// go is reset for each row, so every column after Name acts on that row's freshly created
		// obstacle.
		for (int i = 0; i < rowCount; i++) {
			GameObject go = null;
			for(int j = 0; j < columnCount; j++){
				// Rows 0 and 1 are the header and the start/end line, so every column of them is
				// skipped.
				if(i <= 1) {
					// 1.跳过表头
					continue;
				}

				// Name must be the first column, because every later column writes to the go
				// created here.
				if (cellArr[j] == "Name"){
					string goName = result.Tables[_levelName].Rows[i][j].ToString();
					// The prefab comes from Prefab/Obstacle/<name> and is parented to the
					// template, so the position, rotation and scale that follow are local to the
					// level.
					go = Instantiate(Resources.Load<GameObject>("Prefab/Obstacle/" + goName), goTmp.transform);
				} else if (cellArr[j] == "Position") {
					// An empty cell leaves the prefab's own value or components untouched and
					// moves on to the next column.
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] pos = result.Tables[_levelName].Rows[i][j].ToString().Split(',');
					go.transform.localPosition = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]));
				} else if (cellArr[j] == "Rotation") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] rotation = result.Tables[_levelName].Rows[i][j].ToString().Split(',');
					// The three values are Euler angles in degrees, as read from localEulerAngles
					// by WriteExcel.
					go.transform.localEulerAngles = new Vector3(float.Parse(rotation[0]), float.Parse(rotation[1]), float.Parse(rotation[2]));
				} else if (cellArr[j] == "Scaling") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] scaling = result.Tables[_levelName].Rows[i][j].ToString().Split(',');
					go.transform.localScale = new Vector3(float.Parse(scaling[0]), float.Parse(scaling[1]), float.Parse(scaling[2]));
				} else if (cellArr[j] == "Airflow") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					// Each non-empty behaviour cell adds a new component to the obstacle, and its
					// values are read by position in the order WriteExcel concatenates them.
					Airflow airflow = go.AddComponent<Airflow>();
					// The enum is parsed by member name, which matches the enum's ToString output
					// written by WriteExcel.
					airflow.direction = (Airflow.Direction)Enum.Parse(typeof(Airflow.Direction), value[0]);
					airflow.airForce = float.Parse(value[1]);
					airflow.shakeStrength = float.Parse(value[2]);
				} else if (cellArr[j] == "BlackHole") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					BlackHole blackHole = go.AddComponent<BlackHole>();
					blackHole.gravitationForce = float.Parse(value[0]);
					blackHole.deadRadius = float.Parse(value[1]);
				} else if (cellArr[j] == "ConveyorBelt") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					ConveyorBelt conveyorBelt = go.AddComponent<ConveyorBelt>();
					conveyorBelt.direction = (ConveyorBelt.Direction)Enum.Parse(typeof(ConveyorBelt.Direction), value[0]);
					conveyorBelt.force = float.Parse(value[1]);
				} else if (cellArr[j] == "Fire") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Fire fire = go.AddComponent<Fire>();
					fire.directionType = (Fire.DirectionType)Enum.Parse(typeof(Fire.DirectionType), value[0]);
					fire.ScaleValue = float.Parse(value[1]);
					fire.ShowTime = float.Parse(value[2]);
					fire.HideTime = float.Parse(value[3]);
					fire.ProcessTime = float.Parse(value[4]);
				} else if (cellArr[j] == "Hide") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Hide hide = go.AddComponent<Hide>();
					// bool.Parse accepts the "True"/"False" text produced when WriteExcel
					// concatenates a bool.
					hide.loop = bool.Parse(value[0]);
					hide.TwinkleEase = (DG.Tweening.Ease)Enum.Parse(typeof(DG.Tweening.Ease), value[1]);
					hide.processTime = float.Parse(value[2]);
					hide.hideTime = float.Parse(value[3]);
					hide.showTime = float.Parse(value[4]);
				} else if (cellArr[j] == "Laser") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Laser laser = go.AddComponent<Laser>();
					laser.directionType = (Laser.DirectionType)Enum.Parse(typeof(Laser.DirectionType), value[0]);
					laser.showTime = float.Parse(value[1]);
					laser.scaleValue = float.Parse(value[2]);
					laser.hideTime = float.Parse(value[3]);
					laser.interval = float.Parse(value[4]);
					laser.ProcessTime = float.Parse(value[5]);
				} else if (cellArr[j] == "Move") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Move move = go.AddComponent<Move>();
					move.delayTime = float.Parse(value[0]);
					move.loopEnable = bool.Parse(value[1]);
					move.loopType = (DG.Tweening.Ease)Enum.Parse(typeof(DG.Tweening.Ease), value[2]);
					// Only x and y of targetPosition come from the sheet, so z keeps its existing
					// value.
					move.targetPosition.x = float.Parse(value[3]);
					move.targetPosition.y = float.Parse(value[4]);
					move.loopInterval = float.Parse(value[5]);
				} else if (cellArr[j] == "Obstacle") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Obstacle obstacle = go.AddComponent<Obstacle>();
					obstacle.touchDead = bool.Parse(value[0]);
					obstacle.lightCross = bool.Parse(value[1]);
					obstacle.playerCross = bool.Parse(value[2]);
				} else if (cellArr[j] == "Patrol") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Patrol patrol = go.AddComponent<Patrol>();
					// The cell starts with a point count n followed by n x,y pairs. For example,
					// "2,1,0,3,0,w,m,e" gives points (1,0) and (3,0), then waitTime, moveTime and the
					// ease at indices 2n+1 to 2n+3 = 5 to 7.
					Vector2[] pos = new Vector2[int.Parse(value[0])];
					for (int k = 0; k < pos.Length; k++) {
						pos[k].x = float.Parse(value[(2 * k) + 1]);
						pos[k].y = float.Parse(value[(2 * k) + 2]);
					}
					patrol.routePos = pos;
					// The three fields that follow the points start at index 2n+1, so their
					// position depends on the point count in value[0].
					patrol.waitTime = float.Parse(value[(2 * pos.Length) + 1]);
					patrol.moveTime = float.Parse(value[(2 * pos.Length) + 2]);
					patrol.MoveEase = (DG.Tweening.Ease)Enum.Parse(typeof(DG.Tweening.Ease), value[(2 * pos.Length) + 3]);
				} else if (cellArr[j] == "Rotate") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Rotate rotate = go.AddComponent<Rotate>();
					rotate.rotateType = (Rotate.RotateType)Enum.Parse(typeof(Rotate.RotateType), value[0]);
					rotate.rotateSpeed = float.Parse(value[1]);
					rotate.rotateAroundSpeed = float.Parse(value[2]);
					// Only the x and y of aroundTarget are stored in the cell.
					rotate.aroundTarget.x = float.Parse(value[3]);
					rotate.aroundTarget.y = float.Parse(value[4]);
				} else if (cellArr[j] == "Scale") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Scale scale = go.AddComponent<Scale>();
					scale.scaleEase = (DG.Tweening.Ease)Enum.Parse(typeof(DG.Tweening.Ease), value[0]);
					scale.scaleInterval = float.Parse(value[1]);
					scale.scaleValue = float.Parse(value[2]);
				} else if (cellArr[j] == "Shoot") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Shoot shoot = go.AddComponent<Shoot>();
					shoot.directionType = (Shoot.DirectionType)Enum.Parse(typeof(Shoot.DirectionType), value[0]);
				} else if (cellArr[j] == "Teleporting") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');

					Teleporting teleporting = go.AddComponent<Teleporting>();
					teleporting.hoverTime = float.Parse(value[0]);
					// The target is looked up by name among the obstacle's own children, matching
					// the name WriteExcel stores. A name that is not found leaves target null.
					teleporting.target = go.transform.Find(value[1]);
				} else if (cellArr[j] == "SpriteRenderer") {
					if (string.IsNullOrEmpty(result.Tables[_levelName].Rows[i][j].ToString())) continue;
					// Obstacles without a SpriteRenderer ignore this column rather than adding
					// one.
					if (go.GetComponent<SpriteRenderer>() == null) continue;
					string[] value = result.Tables[_levelName].Rows[i][j].ToString().Split(',');
					SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
					sr.sprite = Resources.Load<Sprite>("Images/" + value[0]);
					// The cell stores r, g and b only, and this Color constructor sets alpha to 1.
					sr.color = new Color(float.Parse(value[1]), float.Parse(value[2]), float.Parse(value[3]));
				}
			}
		}
	}

	// 写入Excel用
	void WriteExcel() {
		// Serialises the current level's start and end lines and obstacles into a fresh worksheet
		// named after the level, in the same layout ReadExcel expects. It does nothing when no
		// level is set.
		if (level == null) return;

		// Data rows start at sheet row 3, below the header in row 1 and the start/end line in row
		// 2. This matches ReadExcel skipping indices 0 and 1.
		int startRow = 3;

		FileInfo newFile = new FileInfo(path);

		// The package opens the existing workbook at path, so sheets for other levels are kept
		// when it is saved.
		using (OfficeOpenXml.ExcelPackage package = new OfficeOpenXml.ExcelPackage(newFile)) {

			// Removes any existing sheet with the level's name so Add below does not collide.
			// After the first deletion, the lookup finds nothing, so later iterations do nothing.
			for (int i = 0; i < package.Workbook.Worksheets.Count; i++) {
				if (package.Workbook.Worksheets[level.name] != null) {
					package.Workbook.Worksheets.Delete(level.name);
				}
			}

			OfficeOpenXml.ExcelWorksheet worksheet = package.Workbook.Worksheets.Add(level.name);

			// 添加表头
			for (int i = 0; i < cellArr.Length; i++) {
				// EPPlus cell indices are 1-based, so cellArr[0] lands in A1 and cellArr[17] in
				// R1.
				worksheet.Cells[1, i + 1].Value = cellArr[i];
			}
			// The label goes in A2 and the data in B2, which ReadExcel reads back as Rows[1][1].
			worksheet.Cells["A2"].Value = "StartAndEndLine";
			worksheet.Cells["B2"].Value = level.transform.Find("startLine").localPosition.y + "," +
				level.transform.Find("endLine").localPosition.y + "," +
				level.transform.Find("startLine").GetComponent<SpriteRenderer>().sprite.name + "," + 
				level.transform.Find("endLine").GetComponent<SpriteRenderer>().sprite.name;

			for (int i = 0; i < level.obstacleList.Count; i++) {
				// index advances after every column whether or not a value is written, so each
				// component always keeps its fixed column. For example, Airflow is always index 4,
				// which is column E.
				int index = 0;
				worksheet.Cells[columnIndex[index] + (i+startRow)].Value = level.obstacleList[i].name;
				index++;

				worksheet.Cells[columnIndex[index] + (i+startRow)].Value =
					level.obstacleList[i].transform.localPosition.x + "," +
					level.obstacleList[i].transform.localPosition.y + "," +
					level.obstacleList[i].transform.localPosition.z;
				index++;
				worksheet.Cells[columnIndex[index] + (i+startRow)].Value = 
					level.obstacleList[i].transform.localEulerAngles.x + "," +
					level.obstacleList[i].transform.localEulerAngles.y + "," +
					level.obstacleList[i].transform.localEulerAngles.z;
				index++;
				worksheet.Cells[columnIndex[index] + (i+startRow)].Value =
					level.obstacleList[i].transform.localScale.x + "," +
					level.obstacleList[i].transform.localScale.y + "," +
					level.obstacleList[i].transform.localScale.z;
				index++;

				// When the component is absent, the cell stays empty, and ReadExcel then skips it
				// instead of adding the component.
				if (level.obstacleList[i].GetComponent<Airflow>() != null) {
					Airflow airflow = level.obstacleList[i].GetComponent<Airflow>();
					worksheet.Cells[columnIndex[index] + (i+startRow)].Value =
						airflow.direction +","+ 
						airflow.airForce +","+ 
						airflow.shakeStrength;
				}
				index++;

				if (level.obstacleList[i].GetComponent<BlackHole>() != null) {
					BlackHole blackHole = level.obstacleList[i].GetComponent<BlackHole>();
					worksheet.Cells[columnIndex[index] + (i+startRow)].Value = 
						blackHole.gravitationForce + ","+ 
						blackHole.deadRadius;
				}
				index++;
				if (level.obstacleList[i].GetComponent<ConveyorBelt>() != null) {
					ConveyorBelt conveyorBelt = level.obstacleList[i].GetComponent<ConveyorBelt>();
					worksheet.Cells[columnIndex[index] + (i+startRow)].Value = 
						conveyorBelt.direction + ","+ 
						conveyorBelt.force;
				}
				index++;
				if (level.obstacleList[i].GetComponent<Fire>() != null) {
					Fire fire = level.obstacleList[i].GetComponent<Fire>();
					worksheet.Cells[columnIndex[index] + (i+startRow)].Value = 
						fire.directionType + ","+ 
						fire.ScaleValue + ","+ 
						fire.ShowTime + ","+ 
						fire.HideTime + ","+ 
						fire.ProcessTime;
				}
				index++;
				if (level.obstacleList[i].GetComponent<Hide>() != null) {
					Hide hide = level.obstacleList[i].GetComponent<Hide>();
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value =
						hide.loop + "," +
						hide.TwinkleEase + "," +
						hide.processTime + "," +
						hide.hideTime + "," +
						hide.showTime;
				}
				index++;
				if(level.obstacleList[i].GetComponent<Laser>() != null) {
					Laser laser = level.obstacleList[i].GetComponent<Laser>();
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value =
						laser.directionType + "," +
						laser.showTime + "," +
						laser.scaleValue + "," +
						laser.hideTime + "," +
						laser.interval + "," +
						laser.ProcessTime;
				}
				index++;
				if(level.obstacleList[i].GetComponent<Move>() != null) {
					Move move = level.obstacleList[i].GetComponent<Move>();
					worksheet.Cells[columnIndex[index] + (i+startRow)].Value = 
						move.delayTime + "," +
						move.loopEnable + "," +
						move.loopType + "," + 
						move.targetPosition.x + "," +
						move.targetPosition.y + "," +
						move.loopInterval;
				}
				index++;
				if (level.obstacleList[i].GetComponent<Obstacle>() != null) {
					Obstacle obs = level.obstacleList[i].GetComponent<Obstacle>();
					worksheet.Cells[columnIndex[index] + (i+startRow)].Value = obs.touchDead + "," + obs.lightCross + "," + obs.playerCross;
				}
				index++;
				if(level.obstacleList[i].GetComponent<Patrol>() != null) {
					Patrol patrol = level.obstacleList[i].GetComponent<Patrol>();
					// Produces the count, then x,y pairs, then waitTime, moveTime and ease. For
					// example, points (1,0) and (3,0) with times 0.5 and 2 and a Linear ease give
					// "2,1,0,3,0,0.5,2,Linear".
					string posString = patrol.routePos.Length + ",";
					foreach(Vector2 pos in patrol.routePos) {
						posString += pos.x + "," + pos.y + ",";
					}
					posString += patrol.waitTime + "," + patrol.moveTime + "," + patrol.MoveEase;
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value = posString;
				}
				index++;
				if(level.obstacleList[i].GetComponent<Rotate>() != null) {
					Rotate rotate = level.obstacleList[i].GetComponent<Rotate>();
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value =
						rotate.rotateType + "," +
						rotate.rotateSpeed + "," +
						rotate.rotateAroundSpeed + "," +
						rotate.aroundTarget.x + "," +
						rotate.aroundTarget.y;
				}
				index++;
				if(level.obstacleList[i].GetComponent<Scale>() != null) {
					Scale scale = level.obstacleList[i].GetComponent<Scale>();
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value =
						scale.scaleEase + "," +
						scale.scaleInterval + "," +
						scale.scaleValue;
				}
				index++;
				if (level.obstacleList[i].GetComponent<Shoot>() != null) {
					Shoot shoot = level.obstacleList[i].GetComponent<Shoot>();
					// Only the direction type is stored, which is the single value ReadExcel sets
					// on Shoot.
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value = shoot.directionType.ToString();
				}
				index++;
				if(level.obstacleList[i].GetComponent<Teleporting>() != null) {
					Teleporting teleporting = level.obstacleList[i].GetComponent<Teleporting>();
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value =
						teleporting.hoverTime + "," +
						teleporting.target.name;
				}
				index++;
				if(level.obstacleList[i].GetComponent<SpriteRenderer>() != null) {
					SpriteRenderer sr = level.obstacleList[i].GetComponent<SpriteRenderer>();
					// The sprite is stored by name, since ReadExcel reloads it from Images/<name>.
					// Alpha is not written.
					worksheet.Cells[columnIndex[index] + (i + startRow)].Value =
						sr.sprite.name + "," + 
						sr.color.r + "," + 
						sr.color.g + "," + 
						sr.color.b;
				}
			}

			package.Save();
		}
	}
}
