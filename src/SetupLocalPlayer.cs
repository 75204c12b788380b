/*
 * On start, moves this networked object under the object tagged "Game"; the command method repeats
 * that reparenting on the server.
 */
using UnityEngine;
using UnityEngine.Networking;


public class SetupLocalPlayer : NetworkBehaviour
{

    [SerializeField]
    private GameObject mapToLoad;

    private bool trigger = true;


    void Start()
    {

        transform.SetParent(GameObject.FindGameObjectWithTag("Game").transform);

    }

    void Update()
    {

    }

    [Command]
    void CmdSetNewParent() {
        transform.SetParent(GameObject.FindGameObjectWithTag("Game").transform);
    }

}
