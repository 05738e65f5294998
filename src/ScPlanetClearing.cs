using UnityEngine;

/// <summary>
/// A rectangle of grid cells: xPos and yPos are the low corner, and width and height extend up and
/// to the right.
/// </summary>
public class ScPlanetClearing
{
    public int xPos;
    public int yPos;
    public int width;
    public int height;
    public Direction enteringPath;

    //Setup Function
    public void SetupFirstClearing(ScIntRange widthRange, ScIntRange heightRange, int columns, int rows, int startColumnXPos, int startRowYPos)
    {
        xPos = Mathf.Clamp(startColumnXPos, 0, columns - 1);
        // The start row is counted from the top. With rows 20 and a start of 3, the clearing sits
        // at y 17, clamped to 0..19.
        yPos = Mathf.Clamp(rows - startRowYPos, 0, rows - 1);
        width = widthRange.RandomInt;
        height = heightRange.RandomInt;
        // The clamps keep the rectangle inside the grid: xPos + width is at most columns, and yPos
        // + height is at most rows.
        width = Mathf.Clamp(width, 1, columns - xPos);
        height = Mathf.Clamp(height, 1, rows - yPos);
    }

    public void SetupClearing(ScIntRange widthRange, ScIntRange heightRange, int xColumns, int yRows, ScPlanetPath path)
    {
        // Recorded so the next path out of this clearing can avoid heading straight back.
        enteringPath = path.direction;
        width = widthRange.RandomInt;
        height = heightRange.RandomInt;

        //Checking the path direction
        switch (path.direction)
        {
            case Direction.North:
                //Set Y coordinate
                yPos = path.startYPos + path.pathLength - 1;
                //How far it can reach?
                int yTotalSpace = yRows - yPos;
                //clamping the clearing height to the space left = yTotalSpace
                height = Mathf.Clamp(height, 1, yTotalSpace);
                //Set X coordinate
                xPos = path.startXPos;
                //secure xPos             minimum 0
                int xPosMinimum = Mathf.Max(xPos - width + 1, 0);
                //Random number from the minimum X number to the Current X number
                xPos = Random.Range(xPosMinimum, xPos);
                //How far it can reach?
                int xTotalSpace = xColumns - xPos;
                //clamping the clearing width to the space left = xTotalSpace
                width = Mathf.Clamp(width, 1, xTotalSpace);
                break;
            case Direction.South:
                //Set Y coordinate (
                yPos = path.startYPos - path.pathLength + 1;
                //How far it can reach?
                int yRowSpace = Mathf.Abs(0 - yPos);
                //clamping the clearing height to the space left = yTotalSpace
                height = Mathf.Clamp(height, 1, yRowSpace);  
                // The height is capped at the path end's y, then the clearing is moved below it.
                // For example, an end of 7 and a height of 3 gives rows 4..6.
                yPos -= height;
                //Set X coordinate
                xPos = path.startXPos;
                //secure xPos             minimum 0
                int xPosMin = Mathf.Max(xPos - width + 1, 0);
                //Random number from the minimum X number to the Current X number
                xPos = Random.Range(xPosMin, xPos);
                //How far it can reach?
                int xSpace = xColumns - xPos;
                //clamping the clearing width to the space left = xTotalSpace
                width = Mathf.Clamp(width, 1, xSpace);
                break;
            case Direction.East:
                //Set Y coordinate 
                yPos = path.startYPos;
                //secure yPos              minimum 0
                int yPosMin = Mathf.Max(yPos - height + 1, 0);
                //Random number from the minimum Y number to the Current Y number
                yPos = Random.Range(yPosMin, yPos);
                //How far it can reach?
                yTotalSpace = yRows - yPos;
                //clamping the clearing height to the space left = yTotalSpace
                height = Mathf.Clamp(height, 1, yTotalSpace);
                //Set X coordinate
                xPos = path.startXPos + path.pathLength - 1;
                //How far it can reach?
                xTotalSpace = xColumns - xPos;
                //clamping the clearing width to the space left = xTotalSpace
                width = Mathf.Clamp(width, 1, xTotalSpace);
                break;
            case Direction.West:
                //Set Y coordinate
                yPos = path.startYPos;
                //secure yPos             minimum 0
                yPosMin = Mathf.Max(yPos - height + 1, 0);
                //Random number from the minimum Y number to the Current Y number
                yPos = Random.Range(yPosMin, yPos);
                //How far it can reach?
                yTotalSpace = yRows - yPos;
                //clamping the clearing height to the space left = yTotalSpace
                height = Mathf.Clamp(height, 1, yTotalSpace);
                //Set X coordinate
                xPos = path.startXPos - path.pathLength + 1;
                //How far it can reach?
                int xColumnSpace = Mathf.Abs(0 - xPos);
                //clamping the clearing width to the space left = xTotalSpace
                width = Mathf.Clamp(width, 1, xColumnSpace);
                // Same as South on the x axis. For example, an end of 7 and a width of 3 gives
                // columns 4..6.
                xPos -= width;
                break;
        }
    }

   
}
