/*
 * MonoBehaviour holding a Country, UnitedStates by default; Start and Update do nothing.
 */
using UnityEngine;

public class Location : MonoBehaviour {
    public Country country = Country.UnitedStates;

    void Start() {

    }

    void Update() {

    }
}
