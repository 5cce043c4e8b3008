/*
 * Runs a round-based tower defense on a grid: the player buys towers from a resource bar, drops
 * them on free cells, then starts a wave that walks a computed route to the city. A tower click
 * spawns a tower that follows the mouse; the next cell click goes through GridCellClicked, which
 * only places it if CanPutTower still finds a route from the enemy start to the city, and that
 * route is kept in enemyPathObjects for MoveEnemy. StartButtonClicked launches SpawnEnemies, and
 * WaitForEnemiesToDie calls putQ once countEnemies is back to zero, which opens the next round or
 * completes the level. countEnemies and isGameOver are shared with the enemy and tower scripts.
 * Enemies that reach the city grow the city bar, and a full bar ends the game through die.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MartianTowerDefense : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;
    public ParticleSystemCleaner cityExplodeEffectPrefab;

    public GridRep grid;
    public GameObject startButton;
    public GameObject[] towers;
    public GameObject[] towerPrefabs;
    public Transform resourceTransform;
    public GameObject enemyPrefab;
    public Transform cityTransform;
    public Transform cityBarTransform;
    /// <summary>
    /// Seconds an enemy spends tweening into each path cell; MoveEnemy waits just as long per cell,
    /// so a route of N cells takes about N times this value.
    /// </summary>
    public float enemyCellSpeed = 0.5f;
    public float enemySpawnWaitTime = 0.5f;
    /// <summary>
    /// Grid coordinates of the spawn cell and the city cell; both refuse towers, and the path
    /// search starts at the first and must end at the second.
    /// </summary>
    public int enemyStartX;
    public int enemyStartY;
    public int cityEndX;
    public int cityEndY;
    /// <summary>
    /// putQ completes the level once the round counter passes rounds; startEnemyCount is the first
    /// round's wave size, and each later round adds one enemy.
    /// </summary>
    public int rounds = 5;
    public int startEnemyCount = 3;
    /// <summary>
    /// Gates tower, cell and start-button clicks; it is true only from putQ until the start button
    /// is pressed, so nothing can be bought or placed during a wave.
    /// </summary>
    public bool canClick = false;

    /// <summary>
    /// The tower instance now following the mouse, or null; set in TowerClicked and cleared when
    /// placed or refused for cost.
    /// </summary>
    private GameObject attachedTower;
    /// <summary>
    /// 1-based current round, advanced by putQ; it is 0 before the first call.
    /// </summary>
    private int nrOfRound;

    [HideInInspector]
    public int countEnemies;
    [HideInInspector]
    public bool isGameOver;

    /// <summary>
    /// Grid coordinates of the route, index for index with enemyPathObjects.
    /// </summary>
    private List<Point> enemyPath;
    /// <summary>
    /// Route cells in walking order, from the start cell to the city cell.
    /// </summary>
    public List<GameObject> enemyPathObjects;

    //SFX
    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    
    
    /// <summary>
    /// Grid coordinate pair used by the path search.
    /// </summary>
    struct Point
    {
        public int x;
        public int y;
    }

    private void Start()
    {
        //Init sound
        SoundManager.reset();
        // The SoundClip handles returned from addSound are what sManager.Play takes later.
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // grid[x][y] is column x, row y: grid.Length counts columns and elements.Length counts the
        // cells in one column.
        for (int x = 0; x < grid.Length; x++)
        {
            for (int y = 0; y < grid[x].elements.Length; y++)
            {
                grid[x][y].GetOrAddComponent<MouseEventSystem>().MouseEvent += GridCellClicked;
            }
        }

        foreach (GameObject t in towers)
        {
            t.GetOrAddComponent<MouseEventSystem>().MouseEvent += TowerClicked;
        }

        startButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += StartButtonClicked;

        // Runs last so round 1 opens with clicks enabled and an empty resource bar.
        putQ();
    }

    void TowerClicked(GameObject target, MouseEventType type)
    {
        if (attachedTower != null) //We are already attaching a tower, we cant attach multiple for now
        {
            return;
        }

        if (type == MouseEventType.MOUSE_UP && canClick)
        {
            // A button below full alpha was dimmed by this method for lack of budget and stays
            // unclickable until putQ restores alpha 1.
            if (target.GetComponent<SpriteRenderer>().color.a != 1f)
            {
                //Not enough resource
                return;
            }

            sManager.Play(clickFXClip);
            // Buttons and prefabs are matched by index, so towers and towerPrefabs must list the
            // towers in the same order.
            int towerIndex = System.Array.IndexOf(towers, target);
            // Spawned at the button, the tower follows the mouse until GridCellClicked drops it
            // onto a cell.
            attachedTower = Instantiate<GameObject>(towerPrefabs[towerIndex], target.transform.position, Quaternion.identity);
            // The resource bar fills upward: its y scale is the share of this round's budget
            // already spent, 0 after putQ, and each purchase adds the prefab's cost.
            float newResourceY = resourceTransform.localScale.y +
                            attachedTower.GetComponent<TowerController>().cost;

            // 1.01 rather than 1 leaves room for float drift, so four purchases of 0.25 that sum
            // to 1.0 still pass.
            if (newResourceY > 1.01f)
            {
                //NOT ENOUGH RESOURCE, CANCEL
                Debug.Log("NOT ENOUGH RESOURCE");
                Destroy(attachedTower);
                attachedTower = null;
                return;
            }

            // The cost is only booked once the purchase fits the budget.
            resourceTransform.localScale = new Vector3(1f,newResourceY,1f);

            //turn off other towers that we do not have resources for
            foreach (GameObject tower in towers)
            {
                // After each purchase, buttons go to alpha 0.5 by spent share: "soldier1" once
                // more than 0.76 is spent, every other tower once more than 0.51 is spent. If
                // every tower cost 0.25, spending 0.75 would dim the others while "soldier1" stays
                // buyable, and spending 1.0 would dim it too.
                if (tower.name == "soldier1")
                {
                    if (newResourceY > 0.76f)
                    {
                        SpriteRenderer spr = tower.GetComponent<SpriteRenderer>();
                        if (spr.color.a != 0.5f)
                        {
                            spr.color = new Color(spr.color.r,spr.color.g,spr.color.b, 0.5f);
                        }
                    }
                }
                else
                {
                    if (newResourceY > 0.51f)
                    {
                        SpriteRenderer spr = tower.GetComponent<SpriteRenderer>();
                        if (spr.color.a != 0.5f)
                        {
                            spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 0.5f);
                        }
                    }
                }
            }
        }
    }

    void StartButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP && canClick)
        {
            // Clearing canClick first ignores a second press and locks buying and placing until
            // putQ runs.
            canClick = false;
            sManager.Play(clickFXClip);
            // With no route computed yet, none was found in an earlier placement, so one is built
            // now by a search in which cell (9,13) is treated as occupied during the walk;
            // CanPutTower frees that cell again afterwards.
            if (enemyPathObjects.Count == 0)
            {
                CanPutTower(9,13);
            }

            // The handle is kept so WaitForEnemiesToDie can yield on it.
            Coroutine spawning = StartCoroutine(SpawnEnemies());
            // The round ends only once every enemy has been spawned and has died or reached the city.
            StartCoroutine(WaitForEnemiesToDie(spawning));
        }
    }

    IEnumerator WaitForEnemiesToDie(Coroutine spawning)
    {
        // Yielding a Coroutine suspends until SpawnEnemies returns, so a zero countEnemies in the
        // gap between two spawns is never read as the end.
        yield return spawning;
        // Polls once per frame; kills and city arrivals both lower the count.
        while (countEnemies > 0)
        {
            yield return new WaitForEndOfFrame();
        }
        // Leaves one second after the last enemy before the next round opens.
        yield return new WaitForSeconds(1f);
        putQ();
    }

    IEnumerator SpawnEnemies()
    {
        // Enemies appear 1.5 units above the start cell, and the first MoveEnemy step tweens them
        // down into it, since the start cell always comes first in enemyPathObjects.
        Vector3 startCellPosition = grid[enemyStartX][enemyStartY].transform.position;
        // The wave grows by one per round: with startEnemyCount 3, round 1 spawns 3 and round 5
        // spawns 7.
        for (int i = 0; i < (startEnemyCount+nrOfRound-1); i++)
        {
            GameObject newEnemy = 
                Instantiate(enemyPrefab, 
                    new Vector3(startCellPosition.x,startCellPosition.y+1.5f,0),
                    Quaternion.identity);
            // Counted at spawn, not at arrival on the grid, so WaitForEnemiesToDie sees the enemy
            // from the start.
            countEnemies++;

            // Later rounds make each hit count for less: 1 in round 1, 0.7 in round 3, 0.1 in
            // round 7, and from round 8 the formula gives -0.05 or lower, which the 0.05 floor
            // replaces.
            float damageReduction = 1f - (nrOfRound - 1) * 0.15f;
            if (damageReduction < 0.05f)
            {
                damageReduction = 0.05f;
            }
            newEnemy.GetComponent<MartianEnemyController>().damageReduction = damageReduction;


            // Each enemy walks in its own coroutine while this loop waits enemySpawnWaitTime
            // before the next spawn.
            StartCoroutine(MoveEnemy(newEnemy));
            yield return new WaitForSeconds(enemySpawnWaitTime);
        }
    }

    IEnumerator MoveEnemy(GameObject newEnemy)
    {
        // Each step parents the enemy to the next cell and tweens its local position to zero, onto
        // the cell's own position, in enemyCellSpeed seconds; the wait matches the tween so steps
        // never overlap. Being a child of the cell also makes GridCellClicked refuse that cell
        // while the enemy is on it.
        foreach (GameObject pathCell in enemyPathObjects)
        {
            // A destroyed Unity object compares equal to null, so a kill ends this walk at the
            // next step.
            if (newEnemy == null)
            {
                yield break;
            }

            newEnemy.transform.parent = pathCell.transform;
            newEnemy.transform.DOLocalMove(Vector3.zero, enemyCellSpeed).SetEase(Ease.Linear);
            yield return new WaitForSeconds(enemyCellSpeed);
        }

        // The kill can also land during the final wait.
        if (newEnemy == null)
        {
            yield break;
        }

        //If the game is here then it is not over. There are still a chance to win by killing all the enemies

        newEnemy.transform.parent = null;
        // A bullet landing later in this frame must not count this enemy again.
        newEnemy.GetComponent<MartianEnemyController>().isDead = true;
        // Arrival costs the enemy its life and damages the city.
        Instantiate(cityExplodeEffectPrefab, newEnemy.transform.position, Quaternion.identity);
        Destroy(newEnemy);
        // Counted off here because this enemy was never killed.
        countEnemies--;
        sManager.Play(badFXClip);
        // Each arrival adds 0.1 to the city bar, so from an empty bar ten arrivals fill it.
        float newCityScaleX = cityBarTransform.localScale.x;
        newCityScaleX += 0.1f;

        if (newCityScaleX >= 0.999f) // just under 1.0f, so float drift in the 0.1f steps cannot skip the full bar
        {
            //BAD GAME END
            isGameOver = true;
            // Both calls only reach this component: they halt spawning, any remaining walks and
            // WaitForEnemiesToDie, so putQ is never reached; towers stop through their own
            // isGameOver checks.
            CancelInvoke();
            StopAllCoroutines();
            cityTransform.gameObject.SetActive(false);
            // The game only ends once the explosion raises ParticleSystemDone, so the effect plays
            // out first.
            Instantiate(cityExplodeEffectPrefab, cityTransform.position, Quaternion.identity).ParticleSystemDone 
                += CityExplodeEffectDone;
        }

        // Written in both cases, so the full bar shows at game over.
        cityBarTransform.localScale = new Vector3(newCityScaleX,1f,1f);
    }

    void CityExplodeEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME BAD");
        // END_GAME is the flag for this losing end, while putQ passes COMPLETE_LEVEL after the
        // last round.
        die(DIE_FLAGS.END_GAME);
    }
    void GridCellClicked(GameObject target, MouseEventType type)
    {
        // Cell clicks only matter while a tower is following the mouse.
        if (attachedTower == null) return;

        if (type == MouseEventType.MOUSE_UP && canClick)
        {
            // Any child means the cell already holds a tower or an enemy is standing on it.
            if (target.transform.childCount > 0)
            {
                return;
            }
            
            sManager.Play(clickFXClip);

            // Coordinates come from the object name: a name like prefix_3_4 gives x 3 and y 4, and
            // a name without two numbers after underscores makes int.Parse throw.
            string[] splt = target.name.Split('_');
            int currentX = int.Parse(splt[1]);
            int currentY = int.Parse(splt[2]);

            // The spawn and city cells never take a tower.
            if ((currentX == enemyStartX && currentY == enemyStartY) || 
                (currentX == cityEndX && currentY == cityEndY))
            {
                return;
            }

            // Refused if the greedy walk finds no route with this cell blocked; on success
            // enemyPath already holds the new route.
            if (!CanPutTower(currentX, currentY))
            {
                return;
            }

            // Stops the mouse tracking and lets the tower start shooting, since ShootBullet skips
            // towers that still follow the mouse.
            attachedTower.GetComponent<TowerController>().isFollowingMouse = false;
            attachedTower.transform.parent = target.transform;
            attachedTower.transform.localPosition = Vector3.zero;
            attachedTower = null;
            // CanPutTower clears its trial mark, so this line makes the cell a wall for every
            // later search.
            target.GetComponent<CellController>().isOccupied = true;
        }
    }

    /// <summary>
    /// Temporarily marks (x,y) occupied, then greedily walks from the enemy start towards the city,
    /// preferring vertical moves towards the city row, then sideways towards cityEndX, then
    /// backward. Cells already on the path are never revisited, so the walk ends at the city or at
    /// a dead end. The new path is kept in enemyPath and enemyPathObjects only if it reaches the
    /// city; otherwise the path of the towers already standing stays.
    /// </summary>
    bool CanPutTower(int x, int y)
    {
        // Trial mark, so the walk treats the candidate cell as a wall.
        grid[x][y].GetComponent<CellController>().isOccupied = true;
        // The old lists are kept by reference and fresh ones are assigned instead of cleared, so
        // the previous route survives intact if it has to be restored.
        List<Point> lastPath = enemyPath;
        List<GameObject> lastPathObjects = enemyPathObjects;
        enemyPath = new List<Point>();
        enemyPathObjects = new List<GameObject>();
        Point start;
        start.x = enemyStartX;
        start.y = enemyStartY;
        enemyPath.Add(start);
        enemyPathObjects.Add(grid[enemyStartX][enemyStartY]);

        // next starts equal to start, and each pass changes at most one coordinate by 1, so the
        // route is a chain of neighboring cells.
        Point next;
        next.x = start.x;
        next.y = start.y;

        bool hasArrived;

        do
        {
            //UP priority
            if(start.y < cityEndY)
            {
                // Below the city row the order is: +y; else one step in x toward cityEndX (at or
                // right of it, x-1); else -y; else the opposite x step. For example, at x 2 under
                // a city at x 5 with +y blocked, the walk tries x 3, then y-1, then x 1.
                bool foundPath = false;
                if (start.y + 1 < grid[start.x].elements.Length 
                    && !grid[start.x][start.y+1].GetComponent<CellController>().isOccupied 
                    && !enemyPathObjects.Contains(grid[start.x][start.y+1]))
                {
                    foundPath = true;
                    next.y = start.y + 1;
                }

                if (!foundPath)
                {
                    //Right priority
                    bool foundRightInfrontOfMe = false;
                    // On the city's column this takes x-1, because the else branch covers start.x
                    // equal to cityEndX.
                    if (start.x < cityEndX)
                    {
                        if (start.x + 1 < grid.Length && !grid[start.x+1][start.y].GetComponent<CellController>().isOccupied
                                                      && !enemyPathObjects.Contains(grid[start.x+1][start.y]))
                        {
                            foundRightInfrontOfMe = true;
                            next.x = start.x+1;
                        }
                    }
                    else
                    {
                        if (start.x-1 >= 0 && !grid[start.x-1][start.y].GetComponent<CellController>().isOccupied
                                                      && !enemyPathObjects.Contains(grid[start.x-1][start.y]))
                        {
                            foundRightInfrontOfMe = true;
                            next.x = start.x-1;
                        }
                    }

                    if (!foundRightInfrontOfMe)
                    {
                        //DOWN priority
                        bool foundNegY = false;
                        if (start.y - 1 >= 0 && !grid[start.x][start.y-1].GetComponent<CellController>().isOccupied
                                                          && !enemyPathObjects.Contains(grid[start.x][start.y-1]))
                        {
                            foundNegY = true;
                            next.y = start.y - 1;
                        }

                        if (!foundNegY)
                        {
                            //Left priority
                            if (start.x < cityEndX)
                            {
                                if (start.x - 1 >= 0 && !grid[start.x - 1][start.y].GetComponent<CellController>().isOccupied
                                                     && !enemyPathObjects.Contains(grid[start.x - 1][start.y]))
                                {
                                    next.x = start.x - 1;
                                }
                            }
                            else
                            {
                                if (start.x + 1 < grid.Length && !grid[start.x + 1][start.y].GetComponent<CellController>().isOccupied
                                                              && !enemyPathObjects.Contains(grid[start.x + 1][start.y]))
                                {
                                    next.x = start.x + 1;
                                }
                            }
                        }
                    }
                }
            }
            //Down priority
            else if (start.y > cityEndY)
            {
                // Above the city row the order mirrors the one below: -y, the x step toward
                // cityEndX, +y, then the opposite x step.
                bool foundNegY = false;
                if (start.y-1 >= 0 && !grid[start.x][start.y-1].GetComponent<CellController>().isOccupied
                                && !enemyPathObjects.Contains(grid[start.x][start.y-1]))
                {
                    foundNegY = true;
                    next.y = start.y - 1;
                }

                if (!foundNegY)
                {
                    //Left priority
                    bool foundRightInfrontOfMe = false;
                    if (start.x < cityEndX)
                    {
                        if (start.x + 1 < grid.Length && !grid[start.x + 1][start.y].GetComponent<CellController>().isOccupied
                                                      && !enemyPathObjects.Contains(grid[start.x + 1][start.y]))
                        {
                            foundRightInfrontOfMe = true;
                            next.x = start.x + 1;
                        }
                    }
                    else
                    {
                        if (start.x - 1 >= 0 && !grid[start.x - 1][start.y].GetComponent<CellController>().isOccupied
                                                      && !enemyPathObjects.Contains(grid[start.x - 1][start.y]))
                        {
                            foundRightInfrontOfMe = true;
                            next.x = start.x - 1;
                        }
                    }

                    if (!foundRightInfrontOfMe)
                    {
                        //UP priority
                        bool foundUp = false;
                        if (start.y + 1 < grid[start.x].elements.Length 
                            && !grid[start.x][start.y+1].GetComponent<CellController>().isOccupied
                            && !enemyPathObjects.Contains(grid[start.x][start.y+1]))
                        {
                            foundUp = true;
                            next.y = start.y + 1;
                        }

                        if (!foundUp)
                        {
                            //Left priority
                            if (start.x < cityEndX)
                            {
                                if (start.x - 1 >= 0 && !grid[start.x - 1][start.y].GetComponent<CellController>().isOccupied
                                                     && !enemyPathObjects.Contains(grid[start.x - 1][start.y]))
                                {
                                    next.x = start.x - 1;
                                }
                            }
                            else
                            {
                                if (start.x + 1 < grid.Length && !grid[start.x + 1][start.y].GetComponent<CellController>().isOccupied
                                                              && !enemyPathObjects.Contains(grid[start.x + 1][start.y]))
                                {
                                    next.x = start.x + 1;
                                }
                            }
                        }
                    }
                }
            }
            //Sideways priority: right when left of the city, left when right of it
            else if (start.y == cityEndY)
            {
                // On the city row, side is +1 left of cityEndX and -1 otherwise; the order is
                // toward the city, +y, -y, then away.
                int side = start.x < cityEndX ? 1 : -1;
                bool foundRightInfrontOfMe = false;
                // Both bounds are checked because side can be negative.
                if (start.x + side >= 0 && start.x + side < grid.Length && !grid[start.x + side][start.y].GetComponent<CellController>().isOccupied
                                              && !enemyPathObjects.Contains(grid[start.x + side][start.y]))
                {
                    foundRightInfrontOfMe = true;
                    next.x = start.x + side;
                }

                if (!foundRightInfrontOfMe)
                {
                    //UP priority
                    bool foundPosY = false;
                    if (start.y + 1 < grid[start.x].elements.Length && !grid[start.x][start.y+1].GetComponent<CellController>().isOccupied
                                                      && !enemyPathObjects.Contains(grid[start.x][start.y+1]))
                    {
                        foundPosY = true;
                        next.y = start.y + 1;
                    }

                    if (!foundPosY)
                    {
                        //DOWN priority
                        bool foundNegY = false;
                        if (start.y - 1 >= 0 && !grid[start.x][start.y-1].GetComponent<CellController>().isOccupied
                                                          && !enemyPathObjects.Contains(grid[start.x][start.y-1]))
                        {
                            foundNegY = true;
                            next.y = start.y - 1;
                        }

                        if (!foundNegY && start.x-side >= 0 && start.x-side < grid.Length && !grid[start.x-side][start.y].GetComponent<CellController>().isOccupied
                                                         && !enemyPathObjects.Contains(grid[start.x-side][start.y]))
                        {
                            next.x = start.x-side;
                        }
                    }
                }
            }

            // No move this pass means a dead end: hasArrived stays true and ends the loop; a move
            // clears it and appends the new cell.
            hasArrived = true;
            if (next.x != start.x || next.y != start.y)
            {
                hasArrived = false;
                enemyPath.Add(next);
                enemyPathObjects.Add(grid[next.x][next.y]);
                start.x = next.x;
                start.y = next.y;
            }

        } while (hasArrived == false && (next.x != cityEndX || next.y != cityEndY));

        // Always clears the trial mark; a tower that is kept gets its permanent mark in
        // GridCellClicked.
        grid[x][y].GetComponent<CellController>().isOccupied = false;
        // Success means the walk's last cell is the city; a dead end leaves some other cell last.
        bool reachesCity = (enemyPath[enemyPath.Count - 1].x == cityEndX && enemyPath[enemyPath.Count - 1].y == cityEndY);
        if (!reachesCity)
        {
            // On failure the previous route is put back, so a refused tower leaves the route
            // unchanged.
            enemyPath = lastPath;
            enemyPathObjects = lastPathObjects;
        }
        return reachesCity;
    }

    void putQ()
    {
        // The first call, from Start, opens round 1; with rounds 5, the sixth call, after the
        // fifth wave, completes the level.
        nrOfRound++;
        if (nrOfRound > rounds)
        {
            Debug.Log("END GAME GOOD");
            die(DIE_FLAGS.COMPLETE_LEVEL);
            return;
        }
        // Full alpha makes every button buyable again in TowerClicked.
        foreach (GameObject t in towers)
        {
            SpriteRenderer spr = t.GetComponent<SpriteRenderer>();
            if (spr.color.a != 1f)
            {
                spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 1f);
            }
        }
        // The bar's y scale goes back to 0, so each round gets the full budget and unspent
        // resources do not carry over.
        countEnemies = 0;
        resourceTransform.localScale = new Vector3(1f,0f,1f);
        // Clicks open last, after the round's state is reset.
        canClick = true;
    }
}
