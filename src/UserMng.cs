/*
 * Keeps the player's progress in PlayerPrefs and in memory: cleared stages per chapter, block
 * skins held per skin set, hint count, sound, skin choice and ad settings. Awake rebuilds the
 * in-memory maps from PlayerPrefs through LoadUserData, which also hands out block skins for
 * cleared stages. Save methods write keys built by joining prefixes and numbers, such as
 * UserChapterKey1UserStageKey3 or BlockSet2Block4; some flush with PlayerPrefs.Save at once,
 * others leave that to UserDataSave. GameMng.Instance must be available during Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UserMng : MonoBehaviour
{
	private static UserMng _instance = null;

	/// <summary>
	/// Chapter key (UserChapterKey plus 1-based chapter) to stage key (UserStageKey plus 1-based
	/// stage) to cleared flag; every value stored in this class is true.
	/// </summary>
	private Dictionary<string, Dictionary<string, bool> > m_dicClearStar = null;
	/// <summary>
	/// Skin set key (BlockSet plus set number) to the indices of blocks held in that set; BlockSet0
	/// is filled with every block index in Awake.
	/// </summary>
	private Dictionary<string, List<int> > m_dicBlockSkin = null;
	
	/// <summary>
	/// Hint count labels; StageClearByHintPlus and UsedHint refresh only HintCntText, while
	/// InappHintPlus refreshes both.
	/// </summary>
	public Text HintCntText;
	public Text HintCntText2;
	public int m_nIsBgmSound;
	public int m_nIsEffectSound;
	public int m_nUserBlockSkin;
	/// <summary>
	/// Loaded from the DeleteAds key, so it is 0 until DeleteAds stores and sets 1.
	/// </summary>
	public int m_bIsDeleteAds;
	public int m_nApxFaceBookHint;
	public int m_nApxTermsSign;

	/// <summary>
	/// Finds the scene's UserMng on first access and caches it; when none exists it logs an error
	/// and returns null, so a caller dereferencing the result throws.
	/// </summary>
	public static UserMng Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(UserMng)) as UserMng;

				if (_instance == null)
				{
					Debug.LogError("not UserMng Create");

					return null;
				}
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Hints held; the hint methods change it in memory and it is persisted under the HintHoldCnt
	/// key.
	/// </summary>
	private int m_nHintHoldCnt = 0;

	//*********************************//
	// 함수
	//*********************************//

	void Awake()
	{
		m_dicClearStar = new Dictionary<string, Dictionary<string, bool> >();
		m_dicBlockSkin = new Dictionary<string, List<int> >();
		m_nUserBlockSkin = 1;//기본 스킨블록셋 1 인덱스
	
		// The basic set owns every block index from 0 to nMaxBlockCnt - 1, so it is fully unlocked
		// from the start.
		List<int> BasicSetList = new List<int>();
		for( int i=0; i<GameMng.Instance.nMaxBlockCnt; i++ )
		{
			BasicSetList.Add(i);
		}

		m_dicBlockSkin.Add("BlockSet0", BasicSetList);

		// Must run after both maps exist, since it fills m_dicClearStar and grants skins into
		// m_dicBlockSkin; it also overwrites the default skin index set above.
		LoadUserData();
	}

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}


	// 스킨셋에 해당하는 블록들 리스트 
	public List<int> GetStageNumByBlockSkinSet( int _nBlockSetNum  )
	{
   		// An unknown set gets an empty list, so the lookup below never misses; the stored list
   		// itself is returned, so a caller adding to it changes the held blocks directly.
   		string strHeadSkinSetKey = "BlockSet" + _nBlockSetNum;
		if( m_dicBlockSkin.ContainsKey( strHeadSkinSetKey ) )
		{
		}
		else
		{
			List<int> BlockSetStage = new List<int>();
			m_dicBlockSkin.Add( strHeadSkinSetKey, BlockSetStage );
		}

		return m_dicBlockSkin[strHeadSkinSetKey];
	}


	// 게임끌때 이쪽
	public void UserDataSave(int _nClearChapter, int _nClearStage)
	{		
		// ClearDataSave and HintDataSave only stage PlayerPrefs writes; the Save call below
		// flushes them to disk.
		ClearDataSave (_nClearChapter, _nClearStage);
		HintDataSave ();

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Rebuilds held blocks from PlayerPrefs: for sets 0 to m_nMaxBlockSkinSetNum - 1 and blocks 0
	/// to nMaxBlockCnt - 1, a stored 1 under BlockSetkBlockj adds j to that set's list, which is
	/// appended to rather than cleared first.
	/// </summary>
	void BlockSkinDataLoad()
	{
		// 블럭 스킨 로딩 
		for( int k=0; k<GameMng.Instance.m_nMaxBlockSkinSetNum; k++ ) 
		{
   			string strHeadSkinSetKey = "BlockSet" + k;
			if( m_dicBlockSkin.ContainsKey( strHeadSkinSetKey ) )
			{
			}
			else
			{
				List<int> BlockSetStage = new List<int>();
				m_dicBlockSkin.Add( strHeadSkinSetKey, BlockSetStage );
			}

			for( int j=0; j<GameMng.Instance.nMaxBlockCnt; j++ ) 
			{
				string strBlockNumIndex = "Block" + j;
				string strSkinSetBlock = strHeadSkinSetKey + strBlockNumIndex;

				// PlayerPrefs.GetInt returns 0 for a missing key, so blocks never saved are
				// skipped.
				int nResultHoldCnt = PlayerPrefs.GetInt( strSkinSetBlock );

				//세이브 되있으면 리스트 넣어준다
				if( 1 == nResultHoldCnt )//세이브 되었으니 리스트에 넣어준다
				{
					if( m_dicBlockSkin.ContainsKey( strHeadSkinSetKey ) )
					{
						m_dicBlockSkin[strHeadSkinSetKey].Add(j);
					}	
				}
			}
		}
	}

	// 게임 init할때 이쪽(세이브데이타 온거 조사)
	void LoadUserData()
	{
		string strKeySound = "IsBgmSound";
		string strKeyEffect = "IsEffectSound";
		string strKeyBlockSkinNum = "BlockSkinNum";
		string strKeyAdsFree = "DeleteAds";
		string strKeyApxFacebookHintPlus = "ApxFacebookHintPlus";
		string strKeyApxTermsSign = "ApxTermsSign";
		
		// Missing keys read as 0, so on a first launch the sound flags, skin, ad and Apx values
		// all start at 0.
		m_nIsBgmSound = PlayerPrefs.GetInt( strKeySound );//배경음셋팅 온오프
		m_nIsEffectSound = PlayerPrefs.GetInt( strKeyEffect );//효과음셋팅 온오프
		m_nUserBlockSkin = PlayerPrefs.GetInt( strKeyBlockSkinNum );//블록스킨
		m_bIsDeleteAds = PlayerPrefs.GetInt( strKeyAdsFree );//광고 끄기(라고 하고 0은 싫은거,1이 허락?)
		m_nApxFaceBookHint = PlayerPrefs.GetInt( strKeyApxFacebookHintPlus );
		m_nApxTermsSign = PlayerPrefs.GetInt( strKeyApxTermsSign );

		Debug.Log( "m_bIsDeleteAds" + m_bIsDeleteAds );

		// A stored or missing 0 falls back to skin set 1, the same default Awake sets.
		if( 0 == m_nUserBlockSkin )
		{
			m_nUserBlockSkin = 1;
		}


		m_nHintHoldCnt = PlayerPrefs.GetInt ("HintHoldCnt");
		
		
		//********************************
		//블럭스킨용

			for( int k=0; k<GameMng.Instance.nMaxChapterNum; k++ ) //챕터
			{
				for( int j=0; j<GameMng.Instance.nMaxStageNum; j++ ) //스테이지
				{
					// Counts blocks already held in skin sets k*5+1 to k*5+5, so chapter 0 covers
					// sets 1 to 5 and chapter 1 sets 6 to 10. Only BlockSet0 exists when loading
					// starts, so this count grows only from grants made earlier in this same loop.
					int nCurSkinSetBlockHolded = 0;
					//블럭 1, 블럭 2, 블럭 3, 블럭4, 블럭5,전부가지면 12
					for( int m=0; m<5; m++ ) 
					{
						// SkinBlockGive2 maps a chapter's stages into these same five sets only
						// when nMaxStageNum is 100.
						string strSkinSetKey = "BlockSet" + ( m + 1 + (k*5) );
						if( m_dicBlockSkin.ContainsKey( strSkinSetKey ) )
						{
							for( int n=0; n<m_dicBlockSkin[strSkinSetKey].Count; n++ )
							{
								nCurSkinSetBlockHolded ++;
							}						
						}
					}					
					Debug.Log( "nUserSkinBlockCntTow" + nCurSkinSetBlockHolded );			


					//플레이어프랩으로 저장 된 부분 별을얻은 스테이지일때 리스트에 넣어준다
					string strChapterKey = "UserChapterKey" + (k+1);
					string strStageKey = "UserStageKey" + (j+1);
					string strStageChapterKey = strChapterKey + strStageKey; // UserChapterKey1UserStageKey1
			
				    // Keys use 1-based numbers in the same format ClearDataSave writes; a 1 means
				    // the stage was recorded as cleared.
				    int nResultClear = PlayerPrefs.GetInt (strStageChapterKey);
                    
					
					if (nResultClear == 1)
				    {
						if( !m_dicClearStar.ContainsKey(strChapterKey) )
						{
						    Dictionary<string, bool> clearStage = new Dictionary<string, bool>();
						    m_dicClearStar.Add( strChapterKey, clearStage );
						}



						// Add cannot collide here, because each chapter and stage pair is visited
						// once and the map starts empty in Awake.
						m_dicClearStar[ strChapterKey ].Add( strStageKey, true );
						
						// Stage 1 also passes the (j+1) % 20 == 1 test below, so both branches
						// apply the same grant check.
						if( j == 0 )
						{
							// A block is granted only while GameMng's required block count for
							// this stage exceeds the count held so far.
							if( GameMng.Instance.GetClearStageNumByBlockSkinCnt( j+1 ) > nCurSkinSetBlockHolded )
							{
								// SkinBlockGive2 writes the grant to PlayerPrefs as well, so each
								// load rewrites the block keys from the clear records.
								SkinBlockGive2(k, j);
							}						
						}
						//새로 나오는 블록스킨셋
						else if( ( j+1 ) % 20 == 1 || 
						         ( j+1 ) % 20 == 3 || 
						         ( j+1 ) % 20 == 5 || 
						         ( j+1 ) % 20 == 6 || 
						         ( j+1 ) % 20 == 8 || 
						         ( j+1 ) % 20 == 9 || 
						         ( j+1 ) % 20 == 11 || 
						         ( j+1 ) % 20 == 13 || 
						         ( j+1 ) % 20 == 15 || 
						         ( j+1 ) % 20 == 16 || 
						         ( j+1 ) % 20 == 18 || 
						         ( j+1 ) % 20 == 0 )
						{
							// Twelve stage numbers in every run of twenty qualify (1, 3, 5, 6, 8,
							// 9, 11, 13, 15, 16, 18 and 20); for example stage 5 qualifies and
							// stage 2 does not.
							if( GameMng.Instance.GetClearStageNumByBlockSkinCnt( j+1 ) > nCurSkinSetBlockHolded )
							{
								SkinBlockGive2(k, j);
							}			
						}
					}
					
				}
			}
	}

	/// <summary>
	/// Grants a random unheld block in the skin set of global stage i * nMaxStageNum + j + 1, where
	/// each run of 20 stages forms one set: with nMaxStageNum 30, i = 1 and j = 4 give stage 35 and
	/// set 2.
	/// </summary>
	void SkinBlockGive(int i, int j)
	{
		int nStageNum = i * GameMng.Instance.nMaxStageNum + j + 1;

		int nBlockSetNum = ( nStageNum - 1 ) / 20 + 1;
		List<int> listHoldBlock = GetStageNumByBlockSkinSet( nBlockSetNum );

		// Number of unheld blocks; when the set is full this is 0, the array is empty and the
		// indexing below throws, so the set must not be full.
		int nRandStageCnt = GameMng.Instance.nMaxBlockCnt - listHoldBlock.Count;
		int[] nRandNewBlock = new int[nRandStageCnt];
		int nRandNewBlockCnt = 0;
		for( int k=0; k<GameMng.Instance.nMaxBlockCnt; k++ ) 
		{
			if( nRandNewBlockCnt >= nRandStageCnt )
			{
				break;
			}

			if( !listHoldBlock.Contains( k ) )
			{
				nRandNewBlock[nRandNewBlockCnt] = k;
				nRandNewBlockCnt++;
			}
		}

		// Random.Range with int arguments excludes the upper bound, so the index stays below the
		// array length.
		int nRandIndex = Random.Range(0, nRandStageCnt);
		BlockSkinDataSave( nBlockSetNum, nRandNewBlock[nRandIndex] );
	}

	/// <summary>
	/// Uses the same stage-to-set mapping as SkinBlockGive but grants blocks in order: the new
	/// index equals the set's current count, so an empty set gets block 0, then 1, and so on.
	/// </summary>
	void SkinBlockGive2(int i, int j)
	{
		int nStageNum = i * GameMng.Instance.nMaxStageNum + j + 1;

		int nBlockSetNum = ( nStageNum - 1 ) / 20 + 1;
		string strHeadSkinSetKey = "BlockSet" + nBlockSetNum;
		if( m_dicBlockSkin.ContainsKey( strHeadSkinSetKey ) )
		{
		}
		else
		{
			List<int> BlockSetStage = new List<int>();
			m_dicBlockSkin.Add( strHeadSkinSetKey, BlockSetStage );
		}

		// The list is created above because BlockSkinDataSave indexes the map without checking.
		BlockSkinDataSave( nBlockSetNum, m_dicBlockSkin[strHeadSkinSetKey].Count );	
	}

	/// <summary>
	/// Marks a 1-based chapter and stage cleared in memory and stages the key
	/// UserChapterKeyNUserStageKeyM with value 1; it does not call PlayerPrefs.Save, so
	/// UserDataSave or another flush must follow.
	/// </summary>
	public void ClearDataSave(int _nClearChapter, int _nClearStage)
	{
		string strVKeyChapter = "UserChapterKey" + _nClearChapter;
		string strVKeyStage = "UserStageKey" + _nClearStage;

		if (m_dicClearStar.ContainsKey(strVKeyChapter))
		{
		    if (m_dicClearStar[strVKeyChapter].ContainsKey(strVKeyStage))
			{
				m_dicClearStar[strVKeyChapter][strVKeyStage] = true;
			}
			else
			{
				m_dicClearStar[strVKeyChapter].Add( strVKeyStage, true );
			}
		}
		else
		{
			Dictionary<string, bool> clearStages = new Dictionary<string, bool>();
			m_dicClearStar.Add( strVKeyChapter, clearStages );

			// The chapter map was just created, so this check always takes the Add branch.
			if (clearStages.ContainsKey(strVKeyStage))
			{
				clearStages[strVKeyStage] = true;
			}
			else
			{
				clearStages.Add(strVKeyStage, true);
			}
		}

		string strChapterStage = strVKeyChapter + strVKeyStage;

		PlayerPrefs.SetInt (strChapterStage, 1);
	}

	/// <summary>
	/// Records a held block in memory and in PlayerPrefs without flushing. The set key must already
	/// be in the map, or the indexer throws KeyNotFoundException; a block that is already held is
	/// appended again.
	/// </summary>
	public void BlockSkinDataSave(int _nSkinSetNum, int _nBlockSkinNum)
	{
		string strHeadSkinSetKey = "BlockSet" + _nSkinSetNum;

		m_dicBlockSkin[strHeadSkinSetKey].Add( _nBlockSkinNum );
		
		string strBlockNumIndex = "Block" + _nBlockSkinNum;
		string strSkinSetBlock = strHeadSkinSetKey + strBlockNumIndex;

		PlayerPrefs.SetInt (strSkinSetBlock, 1);
	}

	/// <summary>
	/// Counts held blocks from PlayerPrefs rather than the in-memory map, checking indices 0 to
	/// nMaxBlockCnt - 1 for a stored 1.
	/// </summary>
	public int GetSkinSetHoldBlockSkinCnt(int nSkinSetNum)
	{
		int retResultHoldCnt = 0;

		string strHeadSkinSetKey = "BlockSet" + nSkinSetNum;
		
		for( int j=0; j<GameMng.Instance.nMaxBlockCnt; j++ ) 
		{
			string strBlockNumIndex = "Block" + j;
			string strSkinSetBlock = strHeadSkinSetKey + strBlockNumIndex;

			int _nResultHoldCnt = PlayerPrefs.GetInt( strSkinSetBlock );

			if( _nResultHoldCnt == 1 )
			{
				retResultHoldCnt ++;
			}
		}

		return retResultHoldCnt;
	}

	/// <summary>
	/// Writes both sound flags and flushes at once.
	/// </summary>
	public void SoundDataSave()
	{
		string strKeySound = "IsBgmSound";
		string strKeyEffect = "IsEffectSound";

		PlayerPrefs.SetInt( strKeySound, m_nIsBgmSound );
		PlayerPrefs.SetInt( strKeyEffect, m_nIsEffectSound );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the hint count without flushing; UserDataSave performs the flush.
	/// </summary>
	public void HintDataSave()
	{
		string strKeyHintHoldCnt = "HintHoldCnt";

		PlayerPrefs.SetInt( strKeyHintHoldCnt, m_nHintHoldCnt );
	}

	/// <summary>
	/// True only when both the chapter and stage entries exist and hold true; both numbers are
	/// 1-based.
	/// </summary>
	public bool GetIsClearTheStage( int _nClearChapter, int _nClearStage )
	{
		string strVKeyChapter = "UserChapterKey" + _nClearChapter;
		string strVKeyStage = "UserStageKey" + _nClearStage;

		if( m_dicClearStar.ContainsKey( strVKeyChapter ) )
		{
		    if( m_dicClearStar[strVKeyChapter].ContainsKey( strVKeyStage ) )
			{
				if( m_dicClearStar[strVKeyChapter][strVKeyStage] )
				{
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the first 1-based stage in the chapter with no clear record, so with stages 1 and 2
	/// cleared it returns 3. A fully cleared chapter and a chapter with no records both return
	/// nMaxStageNum + 1.
	/// </summary>
	public int GetClearLastStagePlus1( int _nClearChapter )
	{
		string strVKeyChapter = "UserChapterKey" + _nClearChapter;
		if( m_dicClearStar.ContainsKey( strVKeyChapter ) )
		{
			for( int i=0; i<GameMng.Instance.nMaxStageNum; i++ ) 
			{
		    	string strVKeyStage = "UserStageKey" + (i+1);

				if( m_dicClearStar[strVKeyChapter].ContainsKey( strVKeyStage ) )
				{
				}
				else
				{
					return i+1;
				}

				if( !m_dicClearStar[strVKeyChapter][strVKeyStage] )
				{
					return i+1;
				}
			}
		}

		return GameMng.Instance.nMaxStageNum+1;
	}
	

	
	public bool GetCanIUseHints()
	{
		if (m_nHintHoldCnt > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Adds the one-hint clear reward and refreshes only HintCntText; nothing is written to
	/// PlayerPrefs here, so the count persists only through HintDataSave, UserDataSave,
	/// InappHintPlus or UsedHint.
	/// </summary>
	public void StageClearByHintPlus()
	{
		m_nHintHoldCnt += 1;	// 클리어보상으로 1개

		string strResultMoveCnt = Instance.GetUserHintCnt().ToString();
		HintCntText.text = strResultMoveCnt;	
	}
	
	/// <summary>
	/// Turns ads off for good: stores 1 under DeleteAds, flushes, then hides the banner through
	/// AdMngScp.
	/// </summary>
	public void DeleteAds()
	{
		string strKeyAdsFree = "DeleteAds";
		PlayerPrefs.SetInt( strKeyAdsFree, 1 );//광고 끄기(라고 하고 0은 싫은거,1이 허락?)

		m_bIsDeleteAds = 1;//광고끌지 여부 체크
		PlayerPrefs.Save();

		AdMngScp.Instance.Hide_Banner();//광고 꺼준다
	}
	
	/// <summary>
	/// Adds nCnt hints, refreshes both labels, then persists and flushes; both labels must be
	/// assigned or this throws before saving.
	/// </summary>
	public void InappHintPlus(int nCnt)
	{
		m_nHintHoldCnt += nCnt;

		string strResultMoveCnt = Instance.GetUserHintCnt().ToString();
		HintCntText.text = strResultMoveCnt;
		HintCntText2.text = strResultMoveCnt;
		
		
		string strKeyHintHoldCnt = "HintHoldCnt";
		PlayerPrefs.SetInt( strKeyHintHoldCnt, m_nHintHoldCnt );
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Spends one hint with no lower bound, so at 0 the count becomes -1; callers should check
	/// GetCanIUseHints first. Only HintCntText is refreshed.
	/// </summary>
	public void UsedHint()
	{
		m_nHintHoldCnt -= 1;

		string strResultMoveCnt = Instance.GetUserHintCnt().ToString();
		HintCntText.text = strResultMoveCnt;

		
		string strKeyHintHoldCnt = "HintHoldCnt";
		PlayerPrefs.SetInt( strKeyHintHoldCnt, m_nHintHoldCnt );
		PlayerPrefs.Save();
	}

	public int GetUserHintCnt()
	{
		return m_nHintHoldCnt;
	}

	/// <summary>
	/// Checks stage keys 1 up to the number of entries, so gaps shrink the result: with stages 1, 2
	/// and 5 cleared it checks 1 to 3 and returns 2. An unknown chapter returns 0.
	/// </summary>
	public int GetChapterClearCount( int _nChapterCnt )
	{
		string strVKeyChapter = "UserChapterKey" + _nChapterCnt;

		if( !m_dicClearStar.ContainsKey( strVKeyChapter ) )
		{
			return 0;
		}

		int nChapterClearCnt = 0;
		for( int i=0; i<m_dicClearStar[strVKeyChapter].Count; i++ ) 
		{
		    string strVKeyStage = "UserStageKey" + ( i+1 );
			if( m_dicClearStar[strVKeyChapter].ContainsKey( strVKeyStage ) )
			{
				if( m_dicClearStar[strVKeyChapter][strVKeyStage] )
				{
					nChapterClearCnt ++;
				}
			}
		}

		return nChapterClearCnt;
	}

	/// <summary>
	/// Sums the same gap-sensitive count as GetChapterClearCount over every recorded chapter.
	/// </summary>
	public int GetAllClearCount()
	{
		int nAllClearCount = 0;

		foreach(string strVKeyChapter in m_dicClearStar.Keys)
		{
			for( int i=0; i<m_dicClearStar[strVKeyChapter].Count; i++ ) 
			{
				string strVKeyStage = "UserStageKey" + ( i+1 );
				if( m_dicClearStar[strVKeyChapter].ContainsKey( strVKeyStage ) )
				{
					if( m_dicClearStar[strVKeyChapter][strVKeyStage] )
					{
						nAllClearCount ++;
					}
				}
			}
		}

		return nAllClearCount;
	}

	/// <summary>
	/// True if the set exists in memory and its list holds the block index; an unknown set gives
	/// false and is not created.
	/// </summary>
	public bool GetIsRetentiveBlockSkin(int _nBlockSkinSetNum, int _nBlockSkinNum)
	{
		string strHeadSkinSetKey = "BlockSet" + _nBlockSkinSetNum;

		if( m_dicBlockSkin.ContainsKey( strHeadSkinSetKey ) )
		{
			if( m_dicBlockSkin[strHeadSkinSetKey].Contains( _nBlockSkinNum ) )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Persists the selected skin set and flushes; LoadUserData reads it back under the same key.
	/// </summary>
	public void BlockSkinSetNumSave()
	{
		string strKeyBlockSkinNum = "BlockSkinNum";

		PlayerPrefs.SetInt( strKeyBlockSkinNum, m_nUserBlockSkin );
		PlayerPrefs.Save();
	}
}
