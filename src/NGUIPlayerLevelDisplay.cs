using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the current level's label and name plus a row of bone markers, one per XP point needed to
/// complete the level. Earned bones are bright; unearned ones sit shifted by _BoneEmbossOffset.
/// </summary>
internal class NGUIPlayerLevelDisplay : MonoBehaviour
{
    [SerializeField] private UILabel _LevelLabelAndNumber;
    [SerializeField] private UILabel _LevelName;
    [SerializeField] private NGUIPlayerLevelBone _BonePrefab;
    [SerializeField] private Transform _BoneRoot;
    [SerializeField] private TweenScale _LevelUpScaleTween;
    [SerializeField] private TweenAlpha _LevelUpAlphaTween;
    [SerializeField] private TweenScale _NewLevelTweenScale;
    [SerializeField] private TweenAlpha _NewLevelTweenAlpha;
    [SerializeField] private UILabel _NewLevelNameLabel;
    private List<NGUIPlayerLevelBone> _Bones = new List<NGUIPlayerLevelBone>();
    [SerializeField] private Vector3 _BoneEmbossOffset = new Vector3(2.0f, -2.0f, 0.0f);
    [SerializeField] private float _BoneHorizontalSeparation = 15.0f;
    
    
    #region Monobehaviours
    public void Awake()
    {
        // Built in Awake so the bones exist before GetBoneTransform or BrightenBone are called on
        // them.
        UpdateToCurrentLevel();
    }
    
    public void Start()
    {
        if( LocalizationManager.Instance.IsAsian )
        {
            AdjustForAsian();
        }
    }
    #endregion
    
    #region Public Methods
    /* GetBoneTransform - Returns the Transform of the indexed bone.
     */
    public Transform GetBoneTransform(int inBoneIndex)
    {
        // inBoneIndex must be in 0..XPToComplete-1 for the current level; the List indexer throws
        // ArgumentOutOfRangeException otherwise.
        return _Bones[inBoneIndex].transform; 
    }
    
    /* BrightenBone - Displays the indexed bone from a dark grey to white and
     *  moves it back by the emboss offset.
     */
    public void BrightenBone(int inBoneIndex)
    {
        NGUIPlayerLevelBone bone = _Bones[inBoneIndex];
        bone.IsBright = true;
        // Undoes the offset added to unearned bones at spawn. Call it once per unearned bone, or
        // the bone moves past its row position.
        bone.transform.localPosition -= _BoneEmbossOffset;
    }
    
    /* GrowLevelUp - Enlarges the LevelUp UILabel.
     */
    public void GrowLevelUp(float inDuration)
    {
        _LevelUpScaleTween.duration = inDuration;
        _LevelUpScaleTween.ResetToBeginning();
        _LevelUpScaleTween.enabled = true;
        _LevelUpAlphaTween.ResetToBeginning();
        // The alpha tween is rewound but left off here; ShowNewLevelName enables it.
        _LevelUpAlphaTween.enabled = false;
        
        _LevelUpScaleTween.gameObject.SetActive(true);
    }
    
    public void ShowNewLevelName(float inDuration, string inNewLevelName)
    {
        // Hides the normal level display so only the new name shows; UpdateToCurrentLevel turns it
        // back on.
        _LevelLabelAndNumber.gameObject.SetActive(false);
        _LevelName.gameObject.SetActive(false);
        _BoneRoot.gameObject.SetActive(false);
        
        _LevelUpAlphaTween.duration = inDuration;
        _LevelUpAlphaTween.enabled = true;
        
        _NewLevelNameLabel.text = inNewLevelName;
        
        _NewLevelTweenAlpha.duration = inDuration;
        
        _NewLevelTweenAlpha.enabled = true;
        _NewLevelTweenScale.duration = inDuration;
        _NewLevelTweenScale.enabled = true;
        _NewLevelTweenScale.gameObject.SetActive(true);
    }
    #endregion
    
    /* UpdateToCurrentLevel - Should only be used if the level has changed since
     *  this screen was last shown, such as after defeating a level boss.
     */
    public void UpdateToCurrentLevel()
    {
        _LevelUpAlphaTween.ResetToBeginning();
        _LevelUpScaleTween.ResetToBeginning();
        _LevelUpAlphaTween.gameObject.SetActive(false);
        
        _NewLevelTweenAlpha.ResetToBeginning();
        _NewLevelTweenScale.ResetToBeginning();
        
        _NewLevelNameLabel.gameObject.SetActive(false);
        _LevelLabelAndNumber.gameObject.SetActive(true);
        _LevelName.gameObject.SetActive(true);
        _BoneRoot.gameObject.SetActive(true);
        
        // Update the Labels:
        int levelIndex = PersistentPlayerData.Instance.PlayerLevelIndex;
        // The index is zero-based and the shown number one-based, e.g. index 0 shows "Level 1",
        // with the number in the NGUI colour tag.
        int levelNumber = levelIndex + 1;
        _LevelLabelAndNumber.text = LM.Localize("Level") + "[FFD43A] " + levelNumber;
        // levelIndex must be a valid index into Levels.
        PlayerLevel playerLevel = PlayerLevelManager.Instance.Levels[levelIndex];
        _LevelName.text = GetPlayerLevelName( playerLevel, levelIndex );
        
        // Spawn the bones, indicating progress to each level up:
        KillBoneWidgets();
        SpawnBoneWidgets( playerLevel );
    }
    
    
    
    #region Private Methods
    private NGUIPlayerLevelBone SpawnBone()
    {
        return ( (GameObject)Instantiate( _BonePrefab.gameObject ) ).GetComponent<NGUIPlayerLevelBone>();
    }
    
    private Vector3 GetBoneLocalPos( int inBoneIndex, int inTotalBoneCount )
    {
        // With separation 15 and 10 bones, bone i sits at x = 15 * (i - 5), so bone 0 is at -75
        // and bone 9 at 60. Every fifth bone is pulled a further 2.5 slots left, e.g. bone 4 goes
        // to 15 * (4 - 2.5 - 5) = -52.5.
        bool isEveryFifthBone = ( ( inBoneIndex + 1 ) % 5 == 0 );
        return new Vector3( _BoneHorizontalSeparation * ( inBoneIndex - ( ( isEveryFifthBone ) ? 2.5f : 0.0f ) - 0.5f * inTotalBoneCount ),
                            0.0f, 0.0f );
    }
    
    private void SpawnBoneWidgets( PlayerLevel inPlayerLevel )
    {
        int toComplete = inPlayerLevel.XPToComplete;
        int thisLevelXP = PersistentPlayerData.Instance.XPThisLevel;
        for( int i = 0; i < toComplete; i++ )
        {
            NGUIPlayerLevelBone bone = SpawnBone();
            // Assigning parent keeps the world transform and can change local scale, so scale is
            // reset afterwards.
            bone.transform.parent = _BoneRoot;
            bone.transform.localScale = Vector3.one;
            // Bones below XPThisLevel are earned, e.g. XPThisLevel 3 lights bones 0, 1 and 2. When
            // XPToComplete is 0, no bones are spawned.
            bool isEarned = ( thisLevelXP > i );
            bool isEveryFifthBone = ( ( i + 1 ) % 5 == 0 );
            bone.SetStatus( isEarned, isEveryFifthBone );
            
            // Set the location of the bone and add it to the bone list:
            Vector3 pos = GetBoneLocalPos( i, toComplete );
            if( !isEarned )
            {
                pos += _BoneEmbossOffset;
            }
            bone.transform.localPosition = pos;
            _Bones.Add( bone );
        }
    }
    
    private void KillBoneWidgets()
    {
        for( int i = 0, s = _Bones.Count; i < s; i++ )
        {
            Destroy( _Bones[i].gameObject );
        }
        _Bones.Clear();
    }
    
    private string GetPlayerLevelName( PlayerLevel inPlayerLevel, int inPlayerLevelIndex )
    {
        // Past the fourth level, only show the name if there are missions in progress,
        // otherwise indicate an upcoming version:
        
        if( inPlayerLevelIndex > 3 )
        {
            ActiveMissionData[] activeMissionData = PersistentPlayerData.Instance.MissionDataTracker.ActiveMissionData;
            for( int i = 0; i < activeMissionData.Length; i++ )
            {
                // If any mission appears, it doesn't matter what it is
                if( activeMissionData[i] != null )
                {
                    // So we will return the level name, irrespective
                    return ( "[FFD43A]\"" + LM.Localize( inPlayerLevel.Name ) + "\"" );
                }
            }
            
            // At this point, no mission could be found in progress, so indicate an upcoming version
            return ( LM.Localize( "COMING SOON" ) );
        }
        else
        {
            return( "[FFD43A]\"" + LM.Localize( inPlayerLevel.Name ) + "\"" );
        }
    }
    
    private void AdjustForAsian()
    {
        SharedUI.Instance.AdjustUILabelForAsian( _LevelLabelAndNumber, 0.7f );
        SharedUI.Instance.AdjustUILabelForAsian( _LevelName, 0.7f );
        SharedUI.Instance.AdjustUILabelForAsian( _NewLevelNameLabel, 0.7f );
    }
    #endregion
}
