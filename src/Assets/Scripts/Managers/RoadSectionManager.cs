/*
 * Chooses, one row at a time, what the road spawner places next. The constructor builds, for each
 * of three race sections, an array of sub-sections and a table of percentage thresholds. These are
 * stored in pairs: even indexes hold the open road and odd ones the canyon or tunnel version.
 * GetNextSpawn rolls 0–99, steps through sub-sections and passes, and returns a ReturnType. Toggle
 * results open or close a left, right, canyon or tunnel stretch, tracked in fields. CreateSection
 * resets that state for a new race, NextSection moves on a section, and EndRace makes later calls
 * close any open stretch and then return EndSection once.
 */
using UnityEngine;

public class RoadSectionManager
{
	/// <summary>
	/// Normal sub-sections map the roll through sectionDescription; Variable ones use the current
	/// pass table and never read sectionDescription.
	/// </summary>
	struct RoadSection
	{
		public SectionType	typeSection;
		public int			nbLanes;
		/// <summary>
		/// Each row is {ReturnType value, inclusive upper roll bound}. Rows are read in order and
		/// bounds rise to 100, so any roll from 0 to 99 matches a row.
		/// </summary>
		public int[,]		sectionDescription;
		
		public RoadSection (SectionType aType, int aNbLanes, int[,] aDesc)
		{
			typeSection = aType;
			nbLanes = aNbLanes;
			sectionDescription = aDesc;
		}
	}
	
	/// <summary>
	/// GetNextSpawn visits one sub-section per call; finishing the array advances the pass.
	/// </summary>
	private RoadSection[]	mFirstSection;
	private RoadSection[]	mFirstSectionThreeLane;
	
	private RoadSection[]	mSecondSection;
	private RoadSection[]	mSecondSectionThreeLane;
	
	private RoadSection[]	mThirdSection;
	private RoadSection[]	mThirdSectionThreeLane;
	
	/// <summary>
	/// The open road uses index section*2, and a canyon or tunnel uses section*2+1; mAllSectionPass
	/// is indexed the same way.
	/// </summary>
	private RoadSection[][]	mAllSections;
	
	private int[,]		mPassFirstSection;
	private int[,]		mPassSecondSection;
	private int[,]		mPassThirdSection;
	
	private int[,]		mPassThreeLaneFirstSection;
	private int[,]		mPassThreeLaneSecondSection;
	private int[,]		mPassThreeLaneThirdSection;
	
	private int[][,]	mAllSectionPass;
	
	//Variable
	private int		mCurrentSection	= 0;
	/// <summary>
	/// Row of the pass tables, cycling 0 to 3. It advances before the table is read, so after
	/// CreateSection the first row a Variable sub-section reads is row 1.
	/// </summary>
	private int 	mPass			= 0;
	/// <summary>
	/// Reset to 0 whenever the array in use may change, so it stays in range of the one-entry
	/// three-lane arrays.
	/// </summary>
	private int		mCurrentLane	= 0;
	/// <summary>
	/// Once set by EndRace it stays set until CreateSection.
	/// </summary>
	private bool	mEndSection		= false;
	private bool	mInCanyon		= false;
	private bool	mInTunnel		= false;
	private bool	mIsLeft			= false;
	private bool	mIsRight		= false;
	private bool	mEndSectionSpawned	= false;
	
	public RoadSectionManager ()
	{
		//Init All sections terms
		//Initialize the section's type and its description
		//First Section
		mFirstSectionThreeLane = new RoadSection[]	{	new RoadSection(SectionType.Variable,3,new int[,] {
																{ 0, 70 },
																{ 0, 79 },
																{ 0, 80 },
																{ 0, 83 },
																{ 0, 86 },
																{ 5, 100 } }) };
															
		// For the Normal entry, rolls 0–96 give EmptyRow (value 0) and 97–99 give OneObject.
		mFirstSection = new RoadSection[]	{	new RoadSection(SectionType.Normal,1,new int[,] {
																{ 0, 70 },
																{ 0, 79 },
																{ 0, 80 },
																{ 0, 95 },
																{ 0, 96 },
																{ 1, 100 } }),
			
														new RoadSection(SectionType.Variable,3,new int[,] {
																{ 0, 70 },
																{ 0, 79 },
																{ 0, 80 },
																{ 0, 83 },
																{ 0, 86 },
																{ 5, 100 } }) };
		
		//Definition the pass value for each section like a percentage
		mPassFirstSection = new int[,]	{	//PourcentOfEmpty	Of1Objects	Of2Objects	Spawn/RemovingRow	PerCentOf3object		
											{	50,				90,			97,			100,				70,			},
											{	70,				85,			94,			100,				66,			},
											{	70,				85,			94,			100,				62,			},
											{	75,				90,			97,			100,				58,			}  };
		
		// In the first two sections only columns 0–2 are read: below column 0 gives EmptyRow,
		// below column 1 Roadblock, below column 2 a toggle. Row 0 gives 0–59 empty, 60–79
		// roadblock, 80–85 toggle, and 86–99 falls through to EmptyRow.
		mPassThreeLaneFirstSection = new int[,]	{	//PourcentOfEmpty	Of1Objects	Of2Objects	Spawn/RemovingRow	PerCentOf3object		
													{	60,				80,			86,			86,				50,			},
													{	80,				88,			93,			93,				50,			},
													{	95,				95,			98,			98,				50,			},
													{	95,				96,			99,			100,			50,			}  };
		//Second Section
		mSecondSectionThreeLane = new RoadSection[]	{	new RoadSection(SectionType.Variable,3,new int[,] {
																{ 0, 75 },
																{ 1, 80 },
																{ 2, 85 },
																{ 3, 90 },
																{ 4, 95 },
																{ 0, 100 } }) };
															
		// Normal entry: 0–72 gives EmptyRow, 73–85 OneObject, 86–88 TwoObject, 89–96 EmptyRow, and
		// 97–99 OneObject.
		mSecondSection = new RoadSection[]	{	new RoadSection(SectionType.Normal,1,new int[,] {
																{ 0, 72 },
																{ 1, 85 },
																{ 2, 88 },
																{ 0, 95 },
																{ 0, 96 },
																{ 1, 100 } }),
			
														new RoadSection(SectionType.Variable,3,new int[,] {
																{ 0, 70 },
																{ 1, 72 },
																{ 2, 74 },
																{ 0, 80 },
																{ 0, 90 },
																{ 1, 100 } }) };
		
		
		
		// Row 2, read by the Variable entry: 0–9 empty, 10–19 roadblock, 20–29 toggle, and 30–99
		// falls through to EmptyRow.
		mPassSecondSection = new int[,]	{	//for the first Lane ---PU wont appear
											//PourcentOfEmpty	Of1Objects	Of2Objects	Spawn/RemovingRow	PerCentOf3object	PerCentOf4object
											{	40,				50,			60,			70,					50,					50,			},
											{	60,				70,			80,			90,					60,					60,			},
											{	10,				20,			30,			40,					70,					75,			},
											{	30,				40,			50,			60,					60,					60,			}  };
		
		
		mPassThreeLaneSecondSection = new int[,] {	//for the three walkable Lanes ---PU wont appear
													//PourcentOfEmpty	Of1Objects	Of2Objects	Spawn/RemovingRow	PerCentOf3object
													{	62,				80,			86,					86,					50,			},
													{	75,				88,			93,					93,					50,			},
													{	90,				95,			98,					98,					50,			},
													{	94,				97,			99,					100,				50,			}  };
		//Third Section
		mThirdSectionThreeLane = new RoadSection[]	{	new RoadSection(SectionType.Variable,3,new int[,] {
																{ 0, 75 },
																{ 1, 80 },
																{ 2, 85 },
																{ 3, 90 },
																{ 4, 95 },
																{ 0, 100 } }) };
															
		mThirdSection = new RoadSection[]	{	new RoadSection(SectionType.Normal,1,new int[,] {
																{ 0, 72 },
																{ 1, 85 },
																{ 2, 88 },
																{ 0, 95 },
																{ 0, 96 },
																{ 1, 100 } }),
			
														new RoadSection(SectionType.Variable,3,new int[,] {
																{ 0, 70 },
																{ 1, 72 },
																{ 2, 74 },
																{ 0, 80 },
																{ 0, 90 },
																{ 1, 100 } }) };
		
		// Here the last column feeds the power-up check. Row 1 gives 0–54 empty, 55–64 roadblock,
		// 65–69 toggle, 70–94 EmptyRow and 95–99 PowerUp.
		mPassThirdSection = new int[,] {	//for the first Lane ---PU appear
											//PourcentOfEmpty	Of1Objects	Of2Objects	Spawn/RemovingRow	PerCentOf3object	PerCentOf4object	PowerUp
											{	35,				45,			55,			60,					50,					50,					3 },
											{	55,				65,			70,			85,					60,					60,					5	},
											{	5,				15,			25,			35,					70,					76,					5	},
											{	25,				35,			45,			55,					60,					60,					5	}  };
		
		mPassThreeLaneThirdSection = new int[,] {	//for the three walkable Lanes ---PU appear
													//PourcentOfEmpty	Of1Objects	Of2Objects	Spawn/RemovingRow	PerCentOf3object	PU
													{	40,				60,			70,					77,				50,					3	},
													{	55,				70,			80,					84,				50,					5	},
													{	70,				80,			90,					97,				50,					5	},
													{	84,				94,			98,					98,				50,					5	}  };
		
		
		//Tab which contained all section and their pass
		mAllSections = new[]	{ mFirstSection, mFirstSectionThreeLane,
								mSecondSection, mSecondSectionThreeLane,
								mThirdSection, mThirdSectionThreeLane, };
		
		mAllSectionPass = new[] { mPassFirstSection, mPassThreeLaneFirstSection,
								  mPassSecondSection, mPassThreeLaneSecondSection,
								  mPassThirdSection, mPassThreeLaneThirdSection};
		
		mCurrentSection = 0;
		
		
	}
	
	public void CreateSection()
	{
		//Start the race on the first section's first lane and pass, nothing spawned yet
		mCurrentSection		= 0;
		mPass				= 0;
		mCurrentLane		= 0;
		mEndSection			= false;
		mInCanyon			= false;
		mInTunnel			= false;
		mIsLeft				= false;
		mIsRight			= false;
		mEndSectionSpawned	= false;
	}
	
	public void NextSection()
	{
		// Stops at index 2, the last pair; mPass carries over between sections.
		if (mCurrentSection < 2) { ++mCurrentSection; mCurrentLane = 0; }
	}
	
	public void EndRace()
	{
		mEndSection = true;
	}
	
	/// <summary>
	/// Lets callers open a left or right stretch directly; GetNextSpawn closes it at the next
	/// toggle or at race end.
	/// </summary>
	public void SetIsLeft(bool aValue) {mIsLeft = aValue;}
	public void SetIsRight(bool aValue) {mIsRight = aValue;}
	
	public enum SectionType
	{
		Normal = 0,
		PowerUp = 1,
		Variable = 2,
	}
	
	public enum ReturnType
	{
		EmptyRow = 0,
		OneObject = 1,
		TwoObject = 2,
		ThreeObject = 3,
		FourObject = 4,
		PowerUp = 5,
        SpawnOrRemoveTunnel = 6,
        SpawnOrRemoveCanyon = 7,
		Roadblock = 8,
		EndSection = 9,
		SpawnOrRemoveLeft = 10,
		SpawnOrRemoveRight = 11,
	};
	
	public ReturnType GetNextSpawn()
	{
		// Each call closes one open stretch, in the order left, right, canyon, tunnel; then
		// EndSection is returned once and EmptyRow after that.
		if (mEndSection)
		{
			if (mIsLeft)
			{
				mIsLeft = false;
				return ReturnType.SpawnOrRemoveLeft;
			}
			else if (mIsRight)
			{
				mIsRight = false;
				return ReturnType.SpawnOrRemoveRight;
			}
			else if (mInCanyon)
			{
				mInCanyon = false;
				return ReturnType.SpawnOrRemoveCanyon;
			}
			else if (mInTunnel)
			{
				mInTunnel = false;
				return ReturnType.SpawnOrRemoveTunnel;
			}
			else if (mEndSectionSpawned) return ReturnType.EmptyRow;
			else
			{
				mEndSectionSpawned = true;
				return ReturnType.EndSection;
			}
		}
		
		
		// Random.Range with int arguments leaves out the upper bound, so the roll is 0 to 99.
		int randomNumber = Random.Range(0, 100);
		RoadSection currentRoadSection;
		int nbLanesTab = 0;
		int[,] currentTab;
		
		// Only a canyon or tunnel switches to the three-lane tables; left and right stretches keep
		// the normal ones.
		if (mInCanyon || mInTunnel )
		{
			currentRoadSection = mAllSections[mCurrentSection * 2 + 1][mCurrentLane];
			nbLanesTab = mAllSections[mCurrentSection * 2 + 1].Length;
			currentTab = mAllSectionPass[mCurrentSection * 2 + 1];
		}
		else
		{
			currentRoadSection = mAllSections[mCurrentSection * 2][mCurrentLane];
			nbLanesTab = mAllSections[mCurrentSection * 2].Length;
			currentTab = mAllSectionPass[mCurrentSection * 2];
		}
		
		++mCurrentLane;
		
		// The three-lane arrays have a single entry, so inside a canyon or tunnel the pass
		// advances on every call.
		if (mCurrentLane >= nbLanesTab) 
		{
			mCurrentLane = 0;
			++mPass;
			if (mPass > 3) mPass = 0;
		}
		
		if (currentRoadSection.typeSection == SectionType.Variable)
		{
			if (randomNumber < currentTab[mPass,0])	return ReturnType.EmptyRow;
			else if (randomNumber < currentTab[mPass,1]) return ReturnType.Roadblock;
			else if (randomNumber < currentTab[mPass,2]) 
			{
				// The next call may switch to an array of a different length, so the index
				// restarts at 0.
				mCurrentLane = 0;
				
				// When a stretch is open, the toggle closes it (canyon, tunnel, left, then right)
				// instead of opening another, so this path has at most one open at a time.
				if (mInCanyon)
				{
					mInCanyon = false;
					return ReturnType.SpawnOrRemoveCanyon;
				}
				
				if (mInTunnel)
				{
					mInTunnel = false;
					return ReturnType.SpawnOrRemoveTunnel;
				}
				
				if (mIsLeft)
				{
					mIsLeft = false;
					return ReturnType.SpawnOrRemoveLeft;
				}
				
				if (mIsRight)
				{
					mIsRight = false;
					return ReturnType.SpawnOrRemoveRight;
				}
				
				
				// With nothing open, each of the four stretches has an equal 25% chance to open.
				float spawnEvent = Random.value;
				if (spawnEvent < 0.25f) {mIsLeft = true; return ReturnType.SpawnOrRemoveLeft;}
				else if (spawnEvent < 0.5f) {mIsRight = true; return ReturnType.SpawnOrRemoveRight;}
				else if (spawnEvent < 0.75f) {mInCanyon = true; return ReturnType.SpawnOrRemoveCanyon;}
				else {mInTunnel = true; return ReturnType.SpawnOrRemoveTunnel;}
			}
			//Third section: the last column of its pass tables is the percent of power ups
			else if (mCurrentSection == 2 && randomNumber >= 100 - currentTab[mPass, currentTab.GetLength(1) - 1]) return ReturnType.PowerUp;
		}
		else
		{
			// Length counts every cell, so halving it gives the row count of these two-column
			// tables.
			for (int i=0; i < currentRoadSection.sectionDescription.Length / 2; ++i)
			{
				if (randomNumber <= currentRoadSection.sectionDescription[i,1]) 
				{
					if (currentRoadSection.typeSection == SectionType.PowerUp) return ReturnType.PowerUp;
					// Column 0 holds raw ReturnType values; the shown tables use 0, 1 and 2.
					return (ReturnType)currentRoadSection.sectionDescription[i,0];
				}
			}
			
			// The shown tables never reach this line, because their last bound is 100.
			return ReturnType.EmptyRow;
		}
		
		return ReturnType.EmptyRow;
	}
}
