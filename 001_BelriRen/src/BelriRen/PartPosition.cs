/*
 * Wraps a picked model object with its computed position, an order number read from a user
 * property, and the fields that tie it to a snake line, and supplies the comparers that order such
 * wrappers. All comparers live in one static table shared by every instance and filled by the
 * first constructor call. Two static entry points pick from that table: CompareSnake always uses
 * the snake-distance entry, while CompareByDirections chains up to three entries chosen by the
 * static selectedDirection list. That list must be filled before CompareByDirections runs. Because
 * both lists are static, changing them changes the ordering for every later comparison.
 */
namespace BelriRen
{
    using pelnovel;
    using System;
    using System.Collections.Generic;
    using Tekla.Structures.Geometry3d;
    using Tekla.Structures.Model;

    public partial class PartPosition
    {
        private double distanceOfSnakeValue;
        private int numberOfSnakeValue;
        private int orderNumberValue;
        private ModelObject partObjectValue;
        private Tekla.Structures.Geometry3d.Point positionValue;
        private List<List<Tekla.Structures.Geometry3d.Point>> profilePointsValue;
        private Part snakedPartValue;
        private LineSegment snakeLineValue;
        /// <summary>
        /// Holds direction codes that index sortListDelegate. CompareByDirections reads entries 0 to 3, so
        /// this list needs at least four entries, and -1 in entry 2 means no primary key.
        /// </summary>
        public static List<int> selectedDirection = new List<int>();
        /// <summary>
        /// Shared comparer table, indexed by direction code: 0 big Y, 1 small Y, 2 big X, 3 small
        /// X, 4 big Z, 5 small Z, 6 UDA, 7 snake distance. CompareSnake and CompareByDirections depend on
        /// this order.
        /// </summary>
        public static List<Delegate> sortListDelegate = new List<Delegate>(8);

        public PartPosition(ModelObject part, string udaOrderNumber)
        {
            // -1 and double.MaxValue mark a part not yet tied to a snake; two such parts tie in
            // GetDistanceSnake because MaxValue minus MaxValue is 0.
            this.numberOfSnake = -1;
            this.distanceOfSnake = double.MaxValue;
            this.profilePoints = null;
            this.snakedPart = null;
            this.snakeLine = null;
            // The table is refilled whenever it does not hold exactly eight entries, so the first
            // instance built fills it and later instances leave it alone. The Add order must match
            // the direction codes listed on sortListDelegate.
            if (sortListDelegate.Count != 8)
            {
                sortListDelegate.Clear();
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetBigY));
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetSmallY));
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetBigX));
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetSmallX));
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetBigZ));
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetSmallZ));
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetSmallUDA));
                sortListDelegate.Add(new SortPartPosition(PartPosition.GetDistanceSnake));
            }
            this.partObject = part;
            this.position = new Tekla.Structures.Geometry3d.Point();
            this.CalculatePosition(this.partObject);
            this.orderNumber = 0;
            // index starts at 0, and orderNumber takes whatever value GetUserProperty leaves in it
            // after reading the property named by udaOrderNumber.
            int index = 0;
            part.GetUserProperty(udaOrderNumber, ref index);
            this.orderNumber = index;
        }

        public double distanceOfSnake
        {
            get
            {
                return this.distanceOfSnakeValue;
            }
            set
            {
                this.distanceOfSnakeValue = value;
            }
        }

        public int numberOfSnake
        {
            get
            {
                return this.numberOfSnakeValue;
            }
            set
            {
                this.numberOfSnakeValue = value;
            }
        }

        public int orderNumber
        {
            get
            {
                return this.orderNumberValue;
            }
            set
            {
                this.orderNumberValue = value;
            }
        }

        public ModelObject partObject
        {
            get
            {
                return this.partObjectValue;
            }
            set
            {
                this.partObjectValue = value;
            }
        }

        public Tekla.Structures.Geometry3d.Point position
        {
            get
            {
                return this.positionValue;
            }
            set
            {
                this.positionValue = value;
            }
        }

        public List<List<Tekla.Structures.Geometry3d.Point>> profilePoints
        {
            get
            {
                return this.profilePointsValue;
            }
            set
            {
                this.profilePointsValue = value;
            }
        }

        public Part snakedPart
        {
            get
            {
                return this.snakedPartValue;
            }
            set
            {
                this.snakedPartValue = value;
            }
        }

        public LineSegment snakeLine
        {
            get
            {
                return this.snakeLineValue;
            }
            set
            {
                this.snakeLineValue = value;
            }
        }

        /// <summary>
        /// Reads entry 7, so it relies on a constructor call having filled the table;
        /// sortListDelegate holds plain Delegate values, hence the cast.
        /// </summary>
        public static int CompareSnake(PartPosition a, PartPosition b)
        {
            return ((SortPartPosition)sortListDelegate[7])(a, b);
        }

        /// <summary>
        /// With a primary code in entry 2, the keys are tried in the order entry 2, entry 1, entry
        /// 0, and entry 3 is not used. With -1 in entry 2, the order is entry 1, entry 0, entry 3.
        /// For example, selectedDirection = {3, 0, -1, 4} compares big Y first, then small X, then
        /// big Z, and returns the first non-zero result.
        /// </summary>
        public static int CompareByDirections(PartPosition a, PartPosition b)
        {
            int num = 0;
            if (selectedDirection[2] != -1)
            {
                num = ((SortPartPosition)sortListDelegate[selectedDirection[2]])(a, b);
            }
            if ((num != 0) || ((num = ((SortPartPosition)sortListDelegate[selectedDirection[1]])(a, b)) != 0))
            {
                return num;
            }
            if (((num = ((SortPartPosition)sortListDelegate[selectedDirection[0]])(a, b)) == 0) && (selectedDirection[2] == -1))
            {
                num = ((SortPartPosition)sortListDelegate[selectedDirection[3]])(a, b);
            }
            return num;
        }

        /// <summary>
        /// Compare.GT and Compare.EQ come from pelnovel; equality there decides which parts count
        /// as ties.
        /// </summary>
        public static int GetBigX(PartPosition a, PartPosition b)
        {
            // Returns 1 when a.X is greater, so an ascending sort with this comparer puts smaller
            // X first; the Small comparers below invert this test.
            if (Compare.GT(a.position.X, b.position.X))
            {
                return 1;
            }
            if (Compare.EQ(a.position.X, b.position.X))
            {
                return 0;
            }
            return -1;
        }

        public static int GetBigY(PartPosition a, PartPosition b)
        {
            if (Compare.GT(a.position.Y, b.position.Y))
            {
                return 1;
            }
            if (Compare.EQ(a.position.Y, b.position.Y))
            {
                return 0;
            }
            return -1;
        }

        public static int GetBigZ(PartPosition a, PartPosition b)
        {
            if (Compare.GT(a.position.Z, b.position.Z))
            {
                return 1;
            }
            if (Compare.EQ(a.position.Z, b.position.Z))
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// The difference is rounded to an int, so distances within 0.5 compare as equal, for
        /// example 10.4 against 10.0 gives 0. Only the sign of the rounded difference is returned,
        /// so an unassigned double.MaxValue sorts after assigned distances.
        /// </summary>
        public static int GetDistanceSnake(PartPosition a, PartPosition b)
        {
            return Math.Sign(Math.Round((a.distanceOfSnake - b.distanceOfSnake), 0));
        }

        /// <summary>
        /// Compares the two ints directly rather than subtracting them, which avoids overflow when
        /// the order numbers are far apart, for example int.MinValue against 1.
        /// </summary>
        public static int GetSmallUDA(PartPosition a, PartPosition b)
        {
            int num = a.orderNumber;
            int num2 = b.orderNumber;
            if (num == num2)
            {
                return 0;
            }
            if (num < num2)
            {
                return -1;
            }
            return 1;
        }

        public static int GetSmallX(PartPosition a, PartPosition b)
        {
            // Returns 1 when a.X is the smaller value, so an ascending sort puts the largest X
            // first. For X values 5 and 2, GetSmallX(5-part, 2-part) gives -1, and the 5 part
            // leads.
            if (Compare.LT(a.position.X, b.position.X))
            {
                return 1;
            }
            if (Compare.EQ(a.position.X, b.position.X))
            {
                return 0;
            }
            return -1;
        }

        public static int GetSmallY(PartPosition a, PartPosition b)
        {
            if (Compare.LT(a.position.Y, b.position.Y))
            {
                return 1;
            }
            if (Compare.EQ(a.position.Y, b.position.Y))
            {
                return 0;
            }
            return -1;
        }

        public static int GetSmallZ(PartPosition a, PartPosition b)
        {
            if (Compare.LT(a.position.Z, b.position.Z))
            {
                return 1;
            }
            if (Compare.EQ(a.position.Z, b.position.Z))
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Signature of every entry in sortListDelegate; results follow the usual comparer
        /// convention of negative, zero or positive.
        /// </summary>
        public delegate int SortPartPosition(PartPosition a, PartPosition b);
    }
}
