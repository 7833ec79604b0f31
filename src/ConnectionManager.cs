/*
 * Tests network reachability on a repeating frame countdown and keeps a single
 * reachable/unreachable flag. Update counts frames down, and each time the countdown expires
 * TestConnection asks Unity's Network tester for a status. SetConnection maps that status onto the
 * flag. The connectionChanged delegate is raised only when the flag actually flips. The static
 * Manager points at the instance whose Awake ran last, and Start and OnDestroy add and remove this
 * object's own handler on that delegate.
 */
using UnityEngine;

public class ConnectionManager : MonoBehaviour
{
    public static ConnectionManager Manager;
    public const string TAG = "<color=green><b>ConnectionManager:</b></color> ";

    private bool _hasConnection = false;
    public bool HasConnection { get{ return _hasConnection; } }

    private static BoolDelegate bt;

    private string _message = "Test in progress";
    public int serverPort = 9999;
    private ConnectionTesterStatus _result = ConnectionTesterStatus.Undetermined;
    public ConnectionTesterStatus CurrentStatus { get{ return _result; } } 

    /// <summary>
    /// The counter starts at 60, so the first test runs after 60 frames; later tests run every
    /// _frameDuration frames, 180 by default.
    /// </summary>
    private int _frameCount = 60;
    [Header("Test Frame Interval")]
    public int _frameDuration = 180;

    public BoolDelegate connectionChanged = GlobalEventManager.BoolIdle;

    private void SetConnection(bool connection)
    {
        // Repeated identical results are dropped here, so listeners hear only real transitions,
        // such as false to true.
        if( _hasConnection == connection )
            return;

        _hasConnection = connection;

        Manager.connectionChanged(connection);
    }


    void Awake() 
    {
        Manager = this;
    }
    
    // Use this for initialization
    void Start ()
    {
        Manager.connectionChanged += OnConnectionChanged;
    }

    void OnDestroy()
    {
        Manager.connectionChanged -= OnConnectionChanged;
    }
    
    // Update is called once per frame
	void Update ()
    {
        _frameCount--;
        if( _frameCount <= 0 )
        {
            _frameCount = _frameDuration;
            TestConnection();
        }
    }

    void TestConnection()
    {
        // While the tester is still working it reports Undetermined, which the switch below treats
        // as no connection.
        _result = Network.TestConnection();

        switch(_result)
        {
            // Connection is not possible
            case ConnectionTesterStatus.Error:
            case ConnectionTesterStatus.Undetermined:
            {
                SetConnection(false);
            }
            break;

            // Private IP, state stays as it is
            case ConnectionTesterStatus.PrivateIPNoNATPunchthrough:
            case ConnectionTesterStatus.PrivateIPHasNATPunchThrough:
            break;

            // Connection possible
            case ConnectionTesterStatus.PublicIPIsConnectable:
            {
                SetConnection(true);
            }
            break;

            // Port blocked
            case ConnectionTesterStatus.PublicIPPortBlocked:
            {
                SetConnection(false);
            }
            break;

            // Connection possible
            case ConnectionTesterStatus.PublicIPNoServerStarted:
            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
            case ConnectionTesterStatus.NATpunchthroughFullCone:
            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
            {
                SetConnection(true);
            }
            break;
        }
    }

    private void OnConnectionChanged(bool hasConnection)
    {
    }
}
