/*
 * Radial menu button that disables itself on click and passes its serialized menu, body and
 * extremity types to OnClick; a registered menu's OnShowButton event turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CircularMenuBtn : MonoBehaviour {

    [SerializeField]
    private RadialMenuBtnTypes menuBtnType;

    [SerializeField]
    private BodyTypes bodyType = BodyTypes.none;


    [SerializeField]
    private ExtremityTypes extremityType;



    Button button;



    void Awake() {

        button = GetComponent<Button>();
        button.onClick.AddListener(DoClick);

    }
	



    public void Register( CircularMenu menu) {

        menu.OnShowButton += () => {

            button.interactable = true;

        };

    }

    void DoClick() {


        button.interactable = false;
        OnClick(menuBtnType, bodyType, extremityType );

    }

    /// <summary>
    /// Starts as a no-op so a click before any handler is assigned doesn't throw.
    /// </summary>
    public Action<RadialMenuBtnTypes, BodyTypes, ExtremityTypes > OnClick = (a,b,c) => { };

}
