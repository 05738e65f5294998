using UnityEngine;

//Includes: Starting X Position, Starting Y Position, Path length (determine the length of a path from the provided (X,Y)) and direction

public class ScPlanetPath
{
    public int startXPos;
    public int startYPos;
    public int pathLength;
    public Direction direction;

    //Setup function
    public void SetupPath(ScPlanetClearing clearing, ScIntRange pathLengthRange, ScIntRange clearingHeight, ScIntRange clearingWidth, int rows, int columns, bool firstClearing)
    {
        // Define a random direction, always outputing 0,1,2 or 3 as the enum indicate
        direction = (Direction)Random.Range(0, 4);
        //Determine the opposite direction from the currently entered path.
        Direction opposite = (Direction)(((int)clearing.enteringPath + 2) % 4); //Opposite of current direction is in added top top the current, modulo 4 will wrap it around the larger and use the opposite starting direction value.
        int maxWalkDistance;

        //A path must not head back the way the current clearing was entered, so rotate to the next direction
        if (!firstClearing && direction == opposite)
        {
            // Rotates to the next value, wrapping 3 to 0. It applies only once, so the new
            // direction is never the opposite.
            int change = (int)direction;
            change++;
            change %= 4;
            direction = (Direction)change;
        }

        pathLength = pathLengthRange.RandomInt;
        // Every case below overwrites this with the space left in the chosen direction.
        maxWalkDistance = pathLengthRange.maxiumNum;


        switch (direction)
        {
            case Direction.North:
                //Set X and Y coordinates
                startXPos = Random.Range(clearing.xPos, clearing.xPos + clearing.width);
                // The path starts on a random column of the clearing's top row.
                startYPos = clearing.yPos + clearing.height - 1;
                //secure yPos ( startYPos + pathLength, cannot be more than the rowOffset)
                maxWalkDistance = rows - startYPos;
                break;
            case Direction.South:
                //Set X and Y coordinates
                startXPos = Random.Range(clearing.xPos, clearing.xPos + clearing.width);
                startYPos = clearing.yPos;
                //secure yPos ( startYPos - pathLength, cannot be less than 0)
                maxWalkDistance = Mathf.Abs(0 - startYPos);
                break;
            case Direction.East:
                //Set X and Y coordinates
                startXPos = clearing.xPos + clearing.width - 1;
                startYPos = Random.Range(clearing.yPos, clearing.yPos + clearing.height);
                //secure xPos ( startXpos + pathLength, cannot be more than the columnOffset)
                maxWalkDistance = columns - startXPos;
                break;
            case Direction.West:
                //Set X and Y coordinates
                startXPos = clearing.xPos;
                startYPos = Random.Range(clearing.yPos, clearing.yPos + clearing.height);
                //secure xPos ( startXpos - pathLength, cannot be less than 0)
                maxWalkDistance = Mathf.Abs(0 - startXPos);
                break;
        }
        // This caps the length at the space left. With rows 20 and a start of 17 going North, the
        // maximum is 3, so a rolled 5 becomes 3.
        pathLength = Mathf.Clamp(pathLength, 1, maxWalkDistance);
    }
}
