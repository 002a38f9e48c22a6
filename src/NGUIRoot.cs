/*
 * Keeps one NGUI root alive as a singleton and fits its camera to the used screen width. Instance
 * creates a copy of the SharedUI prefab when none exists, and Awake destroys any further active
 * copy. Start subscribes AdjustViewPort to screen changes during play and applies it once.
 * OnDestroy removes the subscription.
 */
using UnityEngine;

/* This class handles NGUI initialization and Deinitialization
 */
public class NGUIRoot : MonoBehaviour
{
    #region Singleton
    private static NGUIRoot _Instance;
    
    public static NGUIRoot Instance
    {
        get
        {
            if( _Instance == null )
            {
                GameObject go = (GameObject)Instantiate( SharedUI.Instance.NGUIRoot.gameObject );
                _Instance = go.GetComponent<NGUIRoot>();
            }
            return _Instance;
        }
    }
    #endregion
    
    public Transform RootTransform
    {
        get { return _RootTransform; }
    }
    
    public Camera Camera
    {
        get { return _Camera; }
    }
    
    #region Monobehaviours
    private void Awake()
    {
        // Inactive roots neither claim the singleton nor destroy themselves.
        if( gameObject.activeInHierarchy )
        {
            if( _Instance != null )
            {
                Destroy( gameObject );
            }
            else
            {
                _Instance = this;
            }
        }
    }
    
    private void Start()
    {
        if( Application.isPlaying )
        {
            // Subscribed only in play mode, matching the play-mode check in OnDestroy.
            ScreenManager.Instance.HandleScreenChanged += AdjustViewPort;
        }
        AdjustViewPort();
    }
    
    private void OnDestroy()
    {
        if( Application.isPlaying && ScreenManager.HasInstance )
        {
            ScreenManager.Instance.HandleScreenChanged -= AdjustViewPort;
        }
    }
    #endregion
    
    
    private void AdjustViewPort()
    {
        Rect rect = _Camera.rect;
        rect.width = ScreenManager.Instance.UsedWidth / Screen.width;
        // Centres the narrowed viewport; a width of 0.75 gives x = 0.125, leaving equal margins on
        // both sides.
        rect.x = ( 1.0f - rect.width ) * 0.5f;
        _Camera.rect = rect;
    }
    
    [SerializeField] private Transform _RootTransform;
    [SerializeField] private Camera _Camera;
}
