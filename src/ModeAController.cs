/*
 * Moves pathmen through the maze for one game mode and builds the level's objects from an integer
 * map. GetNextPathmanLocation picks each step in priority order: a tunnel jumps to another tunnel
 * cell, then an arrow forces its direction, then the current direction is kept if the field allows
 * it, else a random allowed direction is taken. createObjects scans the map once and fills the
 * tunnel, arrow, point, pathman and ghost collections that the movement reads.
 */
using System.Collections.Generic;
using System.Linq;
using CORE.Extensions;
using UnityEngine;

public class ModeAController : GameController
{
    public override Vector3Int GetNextPathmanLocation(Vector3Int location, Vector3Int direction)
    {
        // если в ячейке был туннель - перемещаем в другой конец
        if (tunnelsLocations.Contains(location))
        {
            // если мы двигались горизонтально - двигаем горизонтально.
            if (direction.x != 0)
            {
                // The first other tunnel in the same row is returned; if there is none, the step
                // falls through to the arrow and direction rules.
                if (tunnelsLocations.Any(t => t.y == location.y && t.x != location.x))
                {
                    return tunnelsLocations.FirstOrDefault(t => t.y == location.y && t.x != location.x);
                }
            }
            // если мы двигались вертикально - двигаем вертикально
            else if (direction.y != 0)
            {
                if (tunnelsLocations.Any(t => t.x == location.x && t.y != location.y))
                {
                    return tunnelsLocations.FirstOrDefault(t => t.x == location.x && t.y != location.y);
                }
            }
        }
        
        // Если в ячейке есть стрелка - перемещаем в соответствии с ней.
        if (arrows.ContainsKey(location))
        {
            // An arrow at (3,4) with Direction (0,1) sends the pathman to (3,5), however it
            // arrived.
            return location + arrows[location].Direction;
        }
        
        var opportunityDirections = m_Field.GetDirections(location);

        // Проверяем есть ли возможность двигаться по текущему вектору направления
        if (opportunityDirections.Contains(direction))
        {
            return location + direction;
        }
        
        // Если текущей вектор запрещает - выбираем случайный из возможных
        // Если вектор не первый поворот - исключаем разворот из массива вариантов
        if (opportunityDirections.Count > 1)
        {
            // Moving (1,0) removes (-1,0); at a dead end the only option is kept, so the pathman
            // turns back.
            Vector3Int backDirection = new Vector3Int(-direction.x, -direction.y, 0);
            opportunityDirections.Remove(backDirection);
        }
        
        // Двигаемся в случайном направлении.
        return location + opportunityDirections.GetRandomOrDefault();
    }
    
    protected override void createObjects(int[,] map, bool needCreatePoints, bool needCreateArrows)
    {
        for (int x = 0; x < map.GetLongLength(0); x++)
        {
            for (int y = 0; y < map.GetLongLength(1); y++)
            {
                var location = new Vector3Int(x, y, 0);
                switch (map[x, y])
                {
                    case 1:
                        if (needCreatePoints)
                        {
                            points.Add(createPoint(false, location));
                        }
                        break;
                    case 2:
                        if (needCreatePoints)
                        {
                            points.Add(createPoint(true, location));
                        }
                        break;
                    case 3:
                        if (needCreateArrows)
                        {
                            arrows[location] = createArrow(location);
                        }
                        break;
                    case 4:
                        // Code 4 adds a pathman only while fewer than lives exist, so extra start
                        // cells are ignored.
                        if (pathmans.Count < lives)
                        {
                            pathmans.Add(createPathman(location));
                        }
                        break;
                    case 9:
                        tunnelsLocations.Add(location);
                        break;
                }

                // Codes 5 to 8 become ghosts numbered 1 to 4, e.g. 6 gives createGhost(2,
                // location).
                if (map[x, y] > 4 && map[x, y] < 9)
                {
                    ghosts.Add(createGhost(map[x, y] - 4, location));
                }
            }
        }
    }
}
