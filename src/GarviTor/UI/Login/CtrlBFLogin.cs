/*
 * Login panel type whose empty Start and Update add nothing beyond UIBase.
 */
using UnityEngine;
using GarviTor.UI.Login;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Net;

namespace GarviTor.UI.Login
{
    public class CtrlBFLogin : UIBase
    {
	    void Start ()
        {
		
	    }
	
	    void Update()
        {
		
	    }
    }
}
