using UnityEngine;
using System.Collections.Generic;

//Clase que modela las posiciones que tienen los personajes del juego

public class ApparitionPosition : MonoBehaviour {

    //Enumerado que describe las posiciones
	public enum PositionInOutScene { A, B, C, D, E, F, G, H, I, J };

	/// <summary>
	/// Once set, the flag makes the getter stop searching, even if the instance is later destroyed.
	/// </summary>
	public static bool AparitionPositionNull = true;

    //Nombre estático que hace las posiciones accesibles desde cualquier parte
	private static ApparitionPosition _instance;
	public static ApparitionPosition instance{

		get{
			
			if((AparitionPositionNull)){
				// Assigning through the setter clears the flag, so only the first read does a
				// search.
				instance = FindObjectOfType<ApparitionPosition>();
			}
			return _instance;
		}
		
		set{
			_instance = value;
			AparitionPositionNull = false;
		}
	}

    //Lista de posiciones que posteriormente inicializaremos desde el Editor
	public List<Transform> positions;
		

	// Use this for initialization
	public void Awake () {	
		// Reading instance here may find this object itself through the search, so the check then
		// fails and leaves it as found.
		if(instance == null){
			instance = this;
		}
	}
	
	//Dada una posicion, devuelve el transform de la misma
	public Vector3 Position(PositionInOutScene p){
		// The enum value is used as an index, so positions must hold at least ten entries in enum
		// order.
		return positions[(int)p].position;
	}
	
}
