/*
 * Runs an ultimate tic-tac-toe match on a 9x9 board of nine small grids, where the cell a mark
 * takes inside its small grid picks the grid for the next move. Marks from play cells arrive
 * through remap. It stores each mark and rebuilds every grid's copy and result through resmap,
 * refinal and Ending. It then checks the big-grid win or draw and, if play goes on, opens cells
 * for a human through Next or has the AI pick a cell and trigger it through AIplay. The AI scores
 * moves with pingfen minus the opponent's best reply in the grid each move sends to, one to three
 * replies deep by AIhard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class gamemanger : MonoBehaviour
{
    /// <summary>
    /// withAI sends remap to the AI branch and stops Next from flipping marks; turnAI tells the
    /// next remap call to hand the move to the AI.
    /// </summary>
    public bool withAI, turnAI;
    public int AIhard;
    /// <summary>
    /// The small grid, 0 to 8 in row-major order, that the coming move must use.
    /// </summary>
    int next;
    /// <summary>
    /// Set when the target grid already has a result, so every empty cell on the board opens
    /// instead.
    /// </summary>
    bool allin;
    /// <summary>
    /// Hint marker placed by Next, kept so the following remap can destroy it.
    /// </summary>
    GameObject ti;
    /// <summary>
    /// xwin, owin and ping are spawned at the origin for an X win, an O win and a draw; tishi is
    /// the hint prefab.
    /// </summary>
    public GameObject tishi, xwin, owin, ping;
    /// <summary>
    /// list holds the 81 cells indexed row * 9 + column; hong and lan hold one marker per small
    /// grid, shown for results 8 and 1.
    /// </summary>
    public GameObject[] list, hong, lan;

    /// <summary>
    /// The board holds 1 for X and 2 for O, 0 for empty; rows 0 to 8 are the board, and row 9 takes
    /// only the start's remap(9, 8), which lies outside every small grid.
    /// </summary>
    int[,] map = new int[10, 9];
    /// <summary>
    /// Layer k (0 to 8) copies small grid k; layer 9 holds each small grid's result (1 for X, 8 for
    /// O, 3 for a tie), so products 1 and 512 mark X and O lines.
    /// </summary>
    int[,,] smallmap = new int[3, 3, 10];
    /// <summary>
    /// Scratch grid that pingfen loads from one layer and XXk reads; every pingfen call reloads it,
    /// so the lookahead never writes to map or smallmap.
    /// </summary>
    int[,] maps = new int[3, 3];

    void Update()
    {
    }

    /// <summary>
    /// The order of steps matters: next is computed before resmap, which tests it for allin, and
    /// results are rebuilt before the win checks read layer 9.
    /// </summary>
    public void remap(int i, int j, bool isx)
    {
        if (isx)
        {
            map[i, j] = 1;
        }
        else
        {
            map[i, j] = 2;
        }
        Destroy(ti);
        // The cell's place inside its small grid names the next grid: (4, 7) gives 1 * 3 + 1 = 4,
        // the centre grid.
        next = i % 3 * 3 + j % 3;
        resmap();

        // Layer 9 holds 1 for an X grid and 8 for an O grid, so a line's product is 1 only for
        // three X grids and 512 only for three O grids.
        if (fianlend(9) == 1)
        {
            Instantiate(xwin, new Vector3(0, 0, 0), Quaternion.identity);          
            // Scene 0 reloads three seconds after the result prefab appears.
            Invoke("Backtomain", 3f);
        }
        else if (fianlend(9) == 512)
        {
            Instantiate(owin, new Vector3(0, 0, 0), Quaternion.identity);          
            Invoke("Backtomain", 3f);
        }
        else if (smallmap[0, 0, 9] * smallmap[0, 1, 9] * smallmap[0, 2, 9] * smallmap[1, 0, 9] * smallmap[1, 1, 9] * smallmap[1, 2, 9] * smallmap[2, 0, 9] * smallmap[2, 1, 9] * smallmap[2, 2, 9] != 0)
        {
            // All nine small grids have a result and no line of them won, so the match is a draw;
            // the win checks run first, so a winning line still counts.
            Instantiate(ping, new Vector3(0, 0, 0), Quaternion.identity);          
            Invoke("Backtomain", 3f);
        }
        else
        {
            if (withAI && turnAI)
            {
                // When the target grid is already decided, the AI picks the grid with the highest
                // bestAIg score other than next; a full grid scores below any grid with an empty
                // cell.
                if (allin)
                {
                    // u starts at int.MinValue, so some grid other than next is taken even if
                    // every score is very low.
                    int u = int.MinValue;
                    int v = 0;
                    for (int kk = 0; kk < 9; kk++)
                    {
                        if (u < bestAIg(kk, 1) && kk != next)
                        {
                            u = bestAIg(kk, 1);
                            v = kk;
                        }
                    }
                    // resmap only ever sets allin, so it is cleared here; left true, the human's
                    // next turn would open the whole board.
                    allin = false;
                    next = v;
                }
                // The AI's mark reaches remap again from the chosen cell's Update on the next
                // frame.
                AI();
            }
            else
            {
                // A human moves next; turnAI is set so that the remap following this human's mark
                // goes to the AI when withAI is on.
                Next(next);
                turnAI = true;
            }
        }
    }
    private void Backtomain()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Copies each small grid of map into its own layer of smallmap, then refreshes the results.
    /// </summary>
    void resmap()
    {
        int n1 = 0;
        int n2 = 0;
        for (int k = 0; k < 9; k++)
        {
            n1 = 0;
            while (n1 < 3)
            {
                n2 = 0;
                while (n2 < 3)
                {
                    //第k+1个小九宫格
                    int p = k / 3 * 3 + n1;
                    // For k = 5, p covers rows 3 to 5 and q covers columns 6 to 8.
                    int q = k % 3 * 3 + n2;
                    smallmap[n1, n2, k] = map[p, q];

                    n2++;
                }
                n1++;
            }

        }

        // refinal must run before the allin test, so a grid decided by this very move already
        // counts as closed.
        refinal();
        // A decided or tied target grid opens every empty cell for the next move.
        if (smallmap[next / 3, next % 3, 9] != 0)
        {
            allin = true;
        }

    }

    /// <summary>
    /// Returns the product of a won line in a small-grid layer, 1 for three X and 8 for three O,
    /// else 0; cells hold 0, 1 or 2, so a mixed line gives only 0, 2 or 4.
    /// </summary>
    int end(int i)
    {
        int final = 0;
        int sum = 0;
        for (int k = 0; k < 3; k++)
        {
            sum = smallmap[k, 0, i] * smallmap[k, 1, i] * smallmap[k, 2, i];
            if (sum == 1 || sum == 8 || sum == 512)
            {
                final = sum;
                break;
            }

            sum = smallmap[0, k, i] * smallmap[1, k, i] * smallmap[2, k, i];
            if (sum == 1 || sum == 8 || sum == 512)
            {
                final = sum;
                break;
            }
        }
        // The diagonals are tested after the loop, so when several lines match, the last one found
        // is returned.
        sum = smallmap[0, 0, i] * smallmap[1, 1, i] * smallmap[2, 2, i];
        if (sum == 1 || sum == 8 || sum == 512)
        {
            final = sum;
        }
        sum = smallmap[0, 2, i] * smallmap[1, 1, i] * smallmap[2, 0, i];
        if (sum == 1 || sum == 8 || sum == 512)
        {
            final = sum;
        }
        return final;
    }

    /// <summary>
    /// Checks layer 9 for three won grids in a line; 8 is left out because a line of X, X and O
    /// grids gives 1 * 1 * 8 = 8, which must not read as a win.
    /// </summary>
    int fianlend(int i)
    {
        int final = 0;
        int sum = 0;
        for (int k = 0; k < 3; k++)
        {
            sum = smallmap[k, 0, i] * smallmap[k, 1, i] * smallmap[k, 2, i];
            if (sum == 1 || sum == 512)
            {
                final = sum;
                break;
            }

            sum = smallmap[0, k, i] * smallmap[1, k, i] * smallmap[2, k, i];
            if (sum == 1 || sum == 512)
            {
                final = sum;
                break;
            }
        }
        sum = smallmap[0, 0, i] * smallmap[1, 1, i] * smallmap[2, 2, i];
        if (sum == 1 || sum == 512)
        {
            final = sum;
        }
        sum = smallmap[0, 2, i] * smallmap[1, 1, i] * smallmap[2, 0, i];
        if (sum == 1 || sum == 512)
        {
            final = sum;
        }
        return final;
    }

    /// <summary>
    /// Fills layer 9 only for grids with no result yet, so once a grid is decided, later marks in
    /// it change nothing.
    /// </summary>
    void refinal()
    {
        // k walks the grids in the same row-major order as i * 3 + j, so layer k matches entry (i,
        // j) of layer 9.
        int k = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (smallmap[i, j, 9] == 0)
                {
                    smallmap[i, j, 9] = end(k);
                }
                // A full small grid with no line is a tie, 3: it frees the player sent there and
                // counts for the draw, and no line holding a 3 has the product 1 or 512.
                if (smallmap[i, j, 9] == 0 && smallmap[0, 0, k] * smallmap[0, 1, k] * smallmap[0, 2, k] * smallmap[1, 0, k] * smallmap[1, 1, k] * smallmap[1, 2, k] * smallmap[2, 0, k] * smallmap[2, 1, k] * smallmap[2, 2, k] != 0)
                {
                    smallmap[i, j, 9] = 3;
                }
                k++;
            }
        }

        //输赢判断
        Ending();


    }

    /// <summary>
    /// The parameter next hides the field of the same name; remap passes the field's value.
    /// </summary>
    void Next(int next)
    {
        // Usual case: only the empty cells of the target grid open, and all others stay locked.
        if (allin == false)
        {
            for (int i = 0; i < 81; i++)
            {
                list[i].GetComponent<play>().canbedown = false;
                if (!withAI)
                {
                    // In two-player mode every cell's isx flips each turn, so the next click
                    // places the other mark.
                    list[i].GetComponent<play>().isx = !list[i].GetComponent<play>().isx;
                }

            }

            // For next = 5, i covers rows 3 to 5 and j covers columns 6 to 8.
            for (int i = (next / 3) * 3; i < (next / 3) * 3 + 3; i++)
            {
                for (int j = (next % 3) * 3; j < (next % 3) * 3 + 3; j++)
                {
                    if (map[i, j] == 0)
                    {
                        list[i * 9 + j].GetComponent<play>().canbedown = true;
                    }

                }
            }
            // Places the hint marker at a fixed scene position for each grid; ti keeps it so that
            // remap destroys it after the move.
            if (next == 0)
            {
                ti = Instantiate(tishi, new Vector3(-3.54f, 3.08f, 0), Quaternion.identity);
            }
            else if (next == 1)
            {
                ti = Instantiate(tishi, new Vector3(-0.24f, 3.08f, 0), Quaternion.identity);
            }
            else if (next == 2)
            {
                ti = Instantiate(tishi, new Vector3(3.14f, 3.08f, 0), Quaternion.identity);
            }
            else if (next == 3)
            {
                ti = Instantiate(tishi, new Vector3(-3.54f, -0.02f, 0), Quaternion.identity);
            }
            else if (next == 4)
            {
                ti = Instantiate(tishi, new Vector3(-0.24f, -0.03f, 0), Quaternion.identity);
            }
            else if (next == 5)
            {
                ti = Instantiate(tishi, new Vector3(3.14f, -0.02f, 0), Quaternion.identity);
            }
            else if (next == 6)
            {
                ti = Instantiate(tishi, new Vector3(-3.54f, -3.3f, 0), Quaternion.identity);
            }
            else if (next == 7)
            {
                ti = Instantiate(tishi, new Vector3(-0.14f, -3.3f, 0), Quaternion.identity);
            }
            else if (next == 8)
            {
                ti = Instantiate(tishi, new Vector3(3.14f, -3.3f, 0), Quaternion.identity);
            }
        }
        else
        {
            // The target grid is decided, so every empty cell on the board opens and no hint is
            // shown.
            for (int i = 0; i < 81; i++)
            {
                list[i].GetComponent<play>().canbedown = map[i / 9, i % 9] == 0;
                if (!withAI)
                {
                    list[i].GetComponent<play>().isx = !list[i].GetComponent<play>().isx;
                }

            }
            // Cleared so the next turn goes back to a single grid unless resmap sets allin again.
            allin = false;
        }


    }

    /// <summary>
    /// Locks all 81 cells so a click can't land while the AI chooses, then picks a cell 0 to 8 in
    /// grid next by AIhard; any other AIhard value leaves cho at 0.
    /// </summary>
    void AI()
    {
        for (int kk = 0; kk < 81; kk++)
        {
            list[kk].GetComponent<play>().canbedown = false;
        }

        int cho = 0;
        switch (AIhard)
        {
            case 1:
                cho = BeterAI();
                break;
            case 2:
                cho = bestAI();
                break;
            case 3:
                cho = morethanbest();
                break;
            default:
                break;
        }
        AIplay(cho);
    }

    /// <summary>
    /// Scores each cell of grid next for mark 1 as twice its pingfen minus the best pingfen mark 2
    /// can reach in the grid that cell sends to. Returns the winning cell as 0 to 8; if no score
    /// beats -888888, cell 0 is returned.
    /// </summary>
    int BeterAI()
    {
        int max = -888888;
        int mark = 1;
        int max1 = 1;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // mark runs 1 to 9 in row-major order, so mark - 1 is both the cell index and the
                // grid that cell sends play to.
                int s = 2 * pingfen(1, mark, next) - Aig(2, mark - 1);
                if (s > max)
                {
                    max = s;
                    max1 = mark;
                }
                mark++;
            }
        }
        return max1 - 1;
    }
    /// <summary>
    /// Same scoring as BeterAI for either player in grid n, returning the best score rather than a
    /// cell; player 1 faces 2, and any other value faces 1.
    /// </summary>
    int BeterAIg(int n, int player)
    {
        int max = -8888;
        int mark = 1;
        int per = 1;
        if (player == 1) { per = 2; }
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                int s = 2 * pingfen(player, mark, n) - Aig(per, mark - 1);
                if (s > max)
                {
                    max = s;
                }
                mark++;
            }
        }
        return max;
    }

    /// <summary>
    /// The reply term is BeterAIg, which subtracts a further reply, so each cell is weighed against
    /// two answering moves.
    /// </summary>
    int bestAI()
    {
        // The lookahead can score every empty cell below -888888, so max starts below any score;
        // an occupied cell still scores lower than every empty one, here and in morethanbest.
        int max = int.MinValue;
        int mark = 1;
        int max1 = 1;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {

                int s = (2 * pingfen(1, mark, next) - BeterAIg(mark - 1, 2));
                if (s > max)
                {

                    max = s;
                    max1 = mark;
                }
                mark++;
            }
        }
        return max1 - 1;
    }
    /// <summary>
    /// Scores grid n for per with the move's own pingfen counted four times, against twice in
    /// BeterAIg, minus the BeterAIg reply; it returns the best score, not a cell.
    /// </summary>
    int bestAIg(int n, int per)
    {
        int max = int.MinValue;
        int mark = 1;
        int per2 = 1;
        if (per == 1) { per2 = 2; }
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                int s = (4 * pingfen(per, mark, n) - BeterAIg(mark - 1, per2));
                if (s > max)
                {

                    max = s;
                }
                mark++;
            }
        }
        return max;
    }

    /// <summary>
    /// Eight times the move's pingfen minus bestAIg in the grid the move sends to, which in turn
    /// subtracts BeterAIg and Aig: three replies deep.
    /// </summary>
    int morethanbest()
    {
        int max = int.MinValue;
        int mark = 1;
        int max1 = 1;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                int s = (8 * pingfen(1, mark, next) - bestAIg(mark - 1, 2));
                if (s > max)
                {

                    max = s;
                    max1 = mark;
                }
                mark++;
            }
        }
        return max1 - 1;
    }

    /// <summary>
    /// Counts lines with exactly two marks of per and one empty cell: of cells 0, 1 and 2 only those
    /// have squares that add up to per*per*2, and the product 0 requires that empty cell.
    /// </summary>
    int XXk(int per)
    {
        int sum = 0;
        int tot = 0;
        int sum2 = 0;
        for (int k = 0; k < 3; k++)
        {
            sum = maps[0, k] * maps[0, k] + maps[1, k] * maps[1, k] + maps[2, k] * maps[2, k];
            sum2 = maps[0, k] * maps[1, k] * maps[2, k];
            if (sum == per * per * 2 && sum2 == 0)
            {
                tot++;
            }
            sum = maps[k, 0] * maps[k, 0] + maps[k, 1] * maps[k, 1] + maps[k, 2] * maps[k, 2];
            sum2 = maps[k, 0] * maps[k, 1] * maps[k, 2];
            if (sum == per * per * 2 && sum2 == 0)
            {
                tot++;
            }
        }
        sum = maps[0, 0] * maps[0, 0] + maps[1, 1] * maps[1, 1] + maps[2, 2] * maps[2, 2];
        sum2 = maps[0, 0] * maps[1, 1] * maps[2, 2];
        if (sum == per * per * 2 && sum2 == 0)
        {
            tot++;
        }
        sum = maps[0, 2] * maps[0, 2] + maps[1, 1] * maps[1, 1] + maps[2, 0] * maps[2, 0];
        sum2 = maps[0, 2] * maps[1, 1] * maps[2, 0];
        if (sum == per * per * 2 && sum2 == 0)
        {
            tot++;
        }
        return tot;
    }




    /// <summary>
    /// Scores per placing at cell c (1 to 9, row-major) of small grid n. The score is -100000 if
    /// per already has a line there, -500 for each two-in-a-line before the move and +500 for each
    /// after it. A line after the move adds +10000, and a cell pointing to a grid that already has
    /// a result costs -77777. Example: row X X _ with per 1 and c 3 gives -500 + 10000 + 0 = 9500
    /// when no other line counts.
    /// </summary>
    int pingfen(int per, int c, int n)//玩家、下子数字、第n+1个小九宫格
    {
        int x, y;
        int score = 0;
        int fi = 0;
        int sum = 0;

        //转换
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                maps[i, j] = smallmap[i, j, n];
            }
        }
        // per cubed, 1 for X or 8 for O, is the product of a line holding only per's marks.
        int max = per * per * per;
        //输赢？
        for (int i = 0; i < 3; i++)
        {
            sum = maps[0, i] * maps[1, i] * maps[2, i];
            if (sum == max) { fi = sum; }

            sum = maps[i, 0] * maps[i, 1] * maps[i, 2];
            if (sum == max) { fi = sum; }
        }
        sum = maps[0, 0] * maps[1, 1] * maps[2, 2];
        if (sum == max) { fi = sum; }

        sum = maps[0, 2] * maps[1, 1] * maps[2, 0];
        if (sum == max) { fi = sum; }

        // fi is not reset before the second check, so a grid per already won scores -100000 +
        // 10000 from these two terms.
        if (fi != 0)
        {
            score -= 100000;
        }

        score -= XXk(per) * 500;
        x = (c - 1) / 3;
        y = (c - 1) % 3;
        if (maps[x, y] == 0)
        {
            maps[x, y] = per;
        }
        else if (maps[x, y] != 0)
        {
            // An occupied cell returns at once with -9999999, below anything an empty cell can
            // score.
            return -9999999;
        }
        // (x, y) also names the grid this move sends the opponent to; a grid with a result there
        // frees their choice, which is why it is penalised.
        if (smallmap[x, y, 9] != 0)
        {
            score -= 77777;
        }
        //输赢判断
        for (int i = 0; i < 3; i++)
        {
            sum = maps[0, i] * maps[1, i] * maps[2, i];
            if (sum == max)
            {
                fi = sum;
            }
            sum = maps[i, 0] * maps[i, 1] * maps[i, 2];
            if (sum == max)
            {
                fi = sum;
            }
        }
        sum = maps[0, 0] * maps[1, 1] * maps[2, 2];
        if (sum == max)
        {
            fi = sum;
        }
        sum = maps[0, 2] * maps[1, 1] * maps[2, 0];
        if (sum == max)
        {
            fi = sum;
        }

        if (fi != 0)
        {
            score += 10000;
        }
        //识别自己的XK多少
        score += XXk(per) * 500;

        return score;


    }

    //AI的基本下法
    int Ais(int per, int n)//得分最高的下法，当前执子玩家，第n+1个小九宫格
    {
        // Returns the 0-to-8 cell with the highest pingfen for per in grid n; occupied cells never
        // beat the start of -999999, and if no cell does, j stays 0 and -1 is returned.
        int maxs = -999999;
        int j = 0;
        for (int i = 1; i < 10; i++)
        {
            if (pingfen(per, i, n) > maxs)
            {
                j = i;
                maxs = pingfen(per, i, n);
            }
        }//j:1~9
        j--;
        return j;
    }

    int Aig(int per, int n)
    {
        // The start lies below -9999999, so a full grid returns -9999999.
        int maxs = -99999999;
        for (int i = 1; i < 10; i++)
        {
            if (pingfen(per, i, n) > maxs)
            {
                maxs = pingfen(per, i, n);
            }
        }
        return maxs;
    }

    void AIplay(int chose)//传入 0~8  
    {
        // For next = 5 and chose = 7: row 1 * 3 + 2 = 5, column 2 * 3 + 1 = 7, cell 5 * 9 + 7 =
        // 52.
        int inum = (next / 3 * 3 + chose / 3) * 9 + next % 3 * 3 + chose % 3;//实际是0~80的1棋子
        // Only this cell's isx flips. The cell's own Update then places the mark and calls remap,
        // and clearing turnAI makes that remap open the board to the human.
        list[inum].GetComponent<play>().isx = !list[inum].GetComponent<play>().isx;
        list[inum].GetComponent<play>().isdown = true;
        list[inum].GetComponent<play>().canbedown = true;
        turnAI = false;

    }


    /// <summary>
    /// Shows hong over grids with result 8 and lan over those with 1, and hides both on open or
    /// tied grids; m follows the same row-major order as refinal.
    /// </summary>
    void Ending()
    {
        int m = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (smallmap[i, j, 9] == 8)
                {
                    hong[m].SetActive(true);
                }
                else if (smallmap[i, j, 9] == 1)
                {
                    lan[m].SetActive(true);
                }
                else
                {
                    hong[m].SetActive(false);
                    lan[m].SetActive(false);
                }
                m++;
            }
        }


    }
}
