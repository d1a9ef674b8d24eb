using System.IO;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using System.Collections;
using System;
using System.Threading;

//Class to save data
[System.Serializable]
public class Data
{
    /// <summary>
    /// On load, enemies are rebuilt from amountOfEnemies and the position and rotation arrays, so
    /// all three must agree in length.
    /// </summary>
    [Header("Items to Save")]
    public int currentScene;
    public int amountOfEnemies;
    public GameObject[] enemies;
    public Vector3[] enemyPositions;
    public Quaternion[] enemyRotations;
    public Vector3 playerPosition;
    public Quaternion playerRotation;
    public int healthRemaining;
    public bool hasRemainedGrounded;
    public Vector3 ObjectScale;
}

public class SaveNLoad : MonoBehaviour
{
    [Header("Scripts")]
    public Data data = new Data();
    public Player myPlayerScript = new Player();

    [Header("Items")]
    public string filePath;
    public string filePath2;
    public static bool loading; //true while the scene of a loaded save loads

    //the scene loads on the next frame and replaces this scene's objects, so the new scene's SaveNLoad finishes the load
    private void Start()
    {
        // LoadGame toggles loading, so this second call takes the branch that applies the data.
        if (loading)
            LoadGame();
    }

    public void SaveGame(string nameOfSave)
    {
        data.currentScene = SceneManager.GetActiveScene().buildIndex; //get current scene build index and save it in an int
        data.enemies = GameObject.FindGameObjectsWithTag("Enemy"); //create an array and find all the enemies in the scene
        data.amountOfEnemies = data.enemies.Length; //get the length and store it in an int
        data.enemyPositions = Array.ConvertAll(data.enemies, enemy => enemy.transform.position); //save where each enemy is, as the enemies themselves can't be saved
        data.enemyRotations = Array.ConvertAll(data.enemies, enemy => enemy.transform.rotation);
        // Enemy.player is set only once some Enemy has run its Update.
        data.playerPosition = Enemy.player.transform.position; //use the player script inside the enemy script to save the players position as a vector3
        data.playerRotation = Enemy.player.transform.rotation; //use the player script inside the enemy script to save the players rotation as a quaternion
        data.healthRemaining = myPlayerScript.totalHealth;  //find the player's remaining health and save it as an int
        data.hasRemainedGrounded = myPlayerScript.isGrounded;   //find if the player is grounded and save it as a bool
        data.ObjectScale = myPlayerScript.scaleMe1.transform.localScale; //find the transform that the player collided with earlier in the game and save it as a vector3

        //pause the game for 3 milliseconds
        Thread.Sleep(3);

        //save a json file and place the save name next to it for easier organization, and for potentially multiple save files
        filePath2 = Application.persistentDataPath + "/Names.json";
        // Names.json holds save names separated by spaces, and each save appends to it.
        filePath = Application.persistentDataPath + "/" + nameOfSave + ".json";
        
        //create a file, assign its type, and save the data from the index values above
        File.Create(filePath).Dispose();
        File.Open(filePath, FileMode.OpenOrCreate).Dispose();
        File.WriteAllText(filePath, JsonUtility.ToJson(data));
        File.Open(filePath2, FileMode.OpenOrCreate).Dispose();
        // The trailing space keeps names apart, but a name containing a space would split into
        // two.
        File.AppendAllText(filePath2, nameOfSave + " ");
    }

    //load the saved file from the save and change all the in scene values to ones saved in the json file
    public void LoadGame()
    {
        filePath2 = Application.persistentDataPath + "/Names.json";
        string[] names = File.ReadAllText(filePath2).Split();
        // This always loads the first name ever appended, not the latest save.
        filePath = Application.persistentDataPath + "/" + names[0] + ".json";
        Data newData = JsonUtility.FromJson<Data>(File.ReadAllText(filePath));

        // LoadGame runs twice per load. The first call sets loading and changes scene, and the new
        // scene's Start calls it again, which clears the flag and applies the data.
        loading = !loading;
        if (loading)
        {
            // The scene change replaces this scene's objects, so the data is not applied here.
            SceneManager.LoadScene(newData.currentScene);
            return;
        }
        myPlayerScript.player.transform.position = newData.playerPosition;
        myPlayerScript.player.transform.rotation = newData.playerRotation;
        myPlayerScript.totalHealth = newData.healthRemaining;
        myPlayerScript.isGrounded = newData.hasRemainedGrounded;
        myPlayerScript.scaleMe1.transform.localScale = newData.ObjectScale;
        StartCoroutine(InstantiateEnemies(newData));
    }

    //once the scene as fully loaded, instantiate the enemies that were saved
    private IEnumerator InstantiateEnemies(Data newData)
    {
        // Waits until the end of the frame before clearing and respawning enemies.
        yield return new WaitForEndOfFrame();

        //the saved enemies take the place of the ones the scene starts with
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            Destroy(enemy);
        // Relies on the position and rotation arrays holding at least amountOfEnemies entries.
        for (int i = 0; i < newData.amountOfEnemies; i++)
        {
            // The enemy prefab comes from the Player script, not from the save.
            Instantiate(myPlayerScript.enemy, newData.enemyPositions[i], newData.enemyRotations[i]);
        }
    }
}
