/*
 * Defines serializable data types for cars and missions, nested inside a MonoBehaviour so Unity
 * can edit them in the inspector. Engane holds a car's tuning numbers, Damage holds four side
 * values, target pairs a name with an object and a texture, item describes one task, and qwest
 * groups item parts under a type and start and completion flags. Each class has a constructor that
 * takes every listed field, plus a parameterless one. The enums at the bottom supply the
 * categories these classes reference.
 */
using UnityEngine;
using System.Collections.Generic;
namespace InGame
{
public class myClass : MonoBehaviour
{



	public myClass  ()
	{
	}


	[System.Serializable]
	public class Engane
	{



	public Engane ()
	{
	}

	/// <summary>
	/// Range only limits the inspector sliders; values passed to the constructor or set from code
	/// are not clamped.
	/// </summary>
	[Range (0F, 0.5f)]		public float turboStrength ;
	[Range (0, 1f)]			public float boostStrength;
	[Range (0.05f, 0.2f)]	public float axelStrength =0.1f ;
	[Range (0.5f, 1f)]		public float brackStrength =0.5f ;
	[Range (0.2f, 0.6f)]	public float agility =0.2f;
							public float maxSpeed=200;
							public float maxHitpoints=150;

	
	/// <summary>
	/// new carType() gives the first member, CivilCar, and new int() gives 0.
	/// </summary>
	public carType CarType = new carType ();	
	public int CarPrice = new int (); 
	/// <summary>
	/// Hidden from the inspector, so it is set only through the full constructor or from code.
	/// </summary>
	[HideInInspector]			public float axelerationRate = new float ();


		/// <summary>
		/// axelStrength and brackStrength are not parameters, so objects built here keep their
		/// defaults of 0.1 and 0.5.
		/// </summary>
		public Engane(float axelerationRate,float turboStrength,float boostStrength,float agility,float maxSpeed,float maxHitpoints,carType CarType,int CarPrice){
		
		this.axelerationRate=axelerationRate;
		this.turboStrength =turboStrength;
		this.boostStrength =boostStrength;
		this.agility =agility;
		this.maxSpeed=maxSpeed;
		this.maxHitpoints=maxHitpoints;
		this.CarType=CarType;
		this.CarPrice=CarPrice;
		}
}





	[System.Serializable]
	public  class Damage
	{ 


		/// <summary>
		/// All four sides start at 100 when the parameterless constructor is used.
		/// </summary>
		public float Front 	= 100;
		public float Back 	= 100;
		public float Right 	= 100;
		public float Left 	= 100;
		
		public Damage (float Front,float Back,float Right,float Left){
			this.Front=Front;
			this.Back=Back;
			this.Right=Right;
			this.Left=Left;
		}
		
		public Damage(){}
	}


[System.Serializable]
public class target{
	public string TargetName;
	public GameObject TargetObj;
	public Texture2D TargetSkin;
	
	public target (string TargetName,GameObject TargetObj,Texture2D TargetSkin){
		this.TargetName=TargetName;
		this.TargetObj=TargetObj;
		this.TargetSkin=TargetSkin;
	}
	
	public target(){}
}



	[System.Serializable]	
	public class item
	{ 

	[Header ("Veicamā darbības, apraksts.")]
	public string Name;
	public string Description;
	public Sprite Icon;
	/// <summary>
	/// Each entry is a requirement enum value; a default array element is NULL.
	/// </summary>
	public requirement[]  Requirements;
		
	
	[Header ("Mērķi..")]
	public target[] AllTargets;
	public float speedLimit;
	
	[Header ("Laika atskaite..")]
	public TaskType Involment;
	public CountDefin AmountType;
	public int Amount;
	public int min;
	public int sec;
	
	[Header ("Task Darbības....")]
	public bool Enabled=new bool();
	public bool Failed=new bool();
	public bool Completed=new bool();
	


	
	public item(string Name,string Description,Sprite Icon,requirement[] Requirements,target[] AllTargets  ,float speedLimit,TaskType Involment,CountDefin AmountType, int Amount,int min,int sec, bool Enabled, bool Failed,bool Completed){
	this.Name=Name;
	this.Description=Description;
	this.Icon=Icon;
	this.Requirements=Requirements;
	this.AllTargets=AllTargets;
	this.speedLimit=speedLimit;
	this.Involment=Involment;
	this.AmountType=AmountType;
	this.Amount=Amount;
	this.min=min;
	this.sec=sec;
	this.Enabled=Enabled;
	this.Failed=Failed;
	this.Completed=Completed;
	}
	
	public  item(){}
}






	[System.Serializable]
	public  class qwest
	{ 

	[Header ("Apraksts........")]
	public string Name;
	public string Description;
	
	
	[Header ("Uzdevuma Tips...........")]
	public qwestType QwestType;
	/// <summary>
	/// Starts as an empty list, but the full constructor replaces it with the caller's list
	/// reference, which may be null.
	/// </summary>
	public List<item> Parts= new List<item>();


		[Header ("Task Darbības....")]
		public bool itStarted=new bool();
		public bool Completed=new bool();
	
		public qwest(string Name,string Description,qwestType QwestType,List<item> Parts ,bool itStarted, bool Completed){
			this.Name=Name;
			this.Description=Description;
			this.Parts=Parts;
			this.QwestType=QwestType;
			this.itStarted=itStarted;
			this.Completed=Completed;
		}
		public qwest(){
		}
}










/// <summary>
/// Most of these enums put NULL first, so unset fields of those types read as NULL; CountDefin and
/// carType instead default to Amount and CivilCar.
/// </summary>
public enum driverType{NULL,PLAYER_,AI_TRAFIK,AI_RASER,AI_POLICE,ONLINEUSER_}
public enum CountDefin{Amount,TimeInMin,Distanc}
public enum requirement{NULL,DontGetHit,DontGetDestroyd,DontDestroyTarget,StopTarget,FinishInTime,DestroydTarget}
public enum qwestType{NULL,PoliceChase,Arcade,FreeRide,TimeTrial,PoliceInSea}
public enum TaskType{NULL,PASIVE,ACTIVE,COLLECT}
public enum carType{CivilCar,RaceCar,PoliceCar,HeavyTruck}

}

}
