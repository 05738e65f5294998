using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A save that stores the string variants of the animal names. Only created during gen so these aren't random.
/// </summary>
[System.Serializable]
public class ScAnimalText
{
    public string AnimalKey { get; set; } //what the animals enum key is set as. Covalent to enemy key for consistency.
    public string AnimalSpeciesName { get; set; }
    public string AnimalPlaceholderName { get; set; } //used in case the spawn needs to set an name (incubator/multiple animal types (ampu X))
    public string AnimalSpeciesDescription { get; set; }
    /// <summary>
    /// Used by json file when reading saves
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    public ScAnimalText(string animalEnum, string placeholder, string speciesName, string speciesDescrip)
    {
        AnimalKey = animalEnum;
        AnimalPlaceholderName = placeholder;
        AnimalSpeciesName = speciesName;
        AnimalSpeciesDescription = speciesDescrip;
    }
}
