using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// A <see cref="Group">Group</see> is a list containing <c>Decimal</c> instances.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="System.Collections.IEnumerable">IEnumerable</see> interface.
    /// </para>
    /// </remarks> 
    public class Group : System.Collections.IEnumerable
    {
        #region fields

        /// <summary>
        /// Holds the values as decimals; every input type is converted once, on entry, so all
        /// statistics work in decimal arithmetic.
        /// </summary>
        protected List<decimal> dataList;
        /// <summary>
        /// Capacity limit for a fixed-size Group. Only the (IDNumber, data, fixedSize, readOnly)
        /// constructor assigns it, from the count of the data it was given; every other constructor
        /// leaves it at zero.
        /// </summary>
        private readonly int iSize;
        private readonly bool isFixedSize;
        private readonly bool isReadOnly;
        private ColumnData columnData;
        /// <summary>
        /// Protected so derived groups can read the identification number; Number() and
        /// IdentificationNumber() both return it.
        /// </summary>
        protected short iIdentificationNumber;

        #endregion

        #region constructors and finalizers

        /// <summary>
        ///		Initializes a new instance of the <c>Group</c> class that is empty with 
        ///		zero capacity.  
        /// </summary>		
        public Group() : this(0) {}

        /// <summary>
        ///		Initializes a new instance of the <c>Group</c> class with a specified 
        ///		identification number.  
        ///	</summary>		
        public Group(short IDNumber)
        {
            // Identification numbers are short, so they range from -32768 to 32767.
            this.iIdentificationNumber = IDNumber;
            this.isFixedSize = isReadOnly = false;

            dataList = new List<decimal>();
            // A Group built without a validator starts marked not valid, with an undetermined
            // column status.
            columnData = new ColumnData(false, Status.Undetermined);
        }


        /// <summary>
        ///		Initializes a new instance of the <c>Group</c> class filled 
        ///		collection-of-numeric-types-like <c>data</c> with a specified identification 
        ///		number.  Fixed size and array access are specifed.
        ///		<para>
        ///			<note type="note">
        ///				fixedSize must be true if readOnly is true.
        ///			</note>
        ///		</para>
        /// </summary>		
        public Group(short IDNumber, System.Collections.IList data) : this(IDNumber)
        {
            // The data is added one item at a time through Add, so an element that cannot be
            // converted stops construction with the items before it already added.
            if (data == null) throw new BiostatisticsException("groups parameter in contructor in Group is a null reference.");

            // Runs before the fixedSize and readOnly flags are set, so the read-only and size
            // checks in Add do not apply while the initial data is loaded.
            foreach (object item in data) Add(item);
        }


        /// <summary>
        ///		Initializes a new instance of the <c>Group</c> class filled 
        ///		collection-of-numeric-types-like <c>data</c> with a specified identification 
        ///		number.  Fixed size and array access are specifed.
        ///		<para>
        ///			<note type="note">
        ///				fixedSize must be true if readOnly is true.
        ///			</note>
        ///		</para>
        /// </summary>		
        public Group(short IDNumber, System.Collections.IList data, bool fixedSize, bool readOnly) : this(IDNumber, data)
        {
            // A read-only group that could still grow would be contradictory, so readOnly requires
            // fixedSize.
            if (readOnly && !fixedSize) throw new BiostatisticsException("Parameter fixedSize must be set to True if parameter readOnly is set to True.");

            this.isFixedSize = fixedSize;
            this.isReadOnly = readOnly;

            // The capacity is the count of data already loaded; for example, five values give a
            // fixed-size Group that holds exactly five.
            this.iSize = dataList.Count();
        }


        /// <summary>
        ///	Initializes a new instance of the <c>Group</c> class that contains elements 
        ///	copied from the specified Group.
        /// </summary>	
        public Group(Group group) : this(group.Number())
        {
            // group.Number() in the constructor chain runs before this check, so a null group
            // fails there first and this check is never reached.
            if (group == null) throw new BiostatisticsException("group parameter in Group constructor is a null reference.");
            // Copies straight into the list and skips Add, so the values are copied even though
            // this chain does not set iSize.
            foreach (decimal element in group) this.dataList.Add(element);
        }


        /// <summary>
        ///	Initializes a new instance of the <c>Group</c> class that contains elements 
        ///	copied from the specified Group. By specifying the options <c>fixedSize</c> and 
        ///	<c>readOnly</c> , the returned object is the elements of the specified Group, but 
        ///	with the options of fixed size or read-only access.
        ///		<para>
        ///			<note type="note">
        ///				fixedSize must be true if readOnly is true.
        ///			</note>
        ///		</para>
        /// </summary>	
        public Group(Group group, bool fixedSize, bool readOnly) : this(group)
        {
            // As in the list constructor, readOnly requires fixedSize, and the capacity is the
            // count of the values copied.
            if (readOnly && !fixedSize) throw new BiostatisticsException("Parameter fixedSize must be set to True if parameter readOnly is set to True.");

            this.isFixedSize = fixedSize;
            this.isReadOnly = readOnly;
            this.iSize = dataList.Count();
        }

        /// <summary>
        /// Builds a Group from a column of text boxes. The validator decides whether the column is
        /// usable, and values are parsed only when it reports the column valid.
        /// </summary>
        public Group(short IDNumber, TextBox[] textBoxesArray, GroupValidatorDelegateClass groupValidator, int index) : this(IDNumber)
        {
            if (textBoxesArray == null) throw new BiostatisticsException("textBoxesArray in Group constructor is null.");
            if (groupValidator == null) throw new BiostatisticsException("groupValidator parameter in Group constructor is null.");

            // Replaces the default column data, so both IsValid() and GroupStatus() now reflect
            // the validator's result.
            columnData = groupValidator(textBoxesArray, index);

            // When the column is not valid, the Group stays empty and no parsing is attempted.
            if (columnData.IsValid())
            {
                foreach (TextBox textBox in textBoxesArray)
                {
                    decimal newValue;

                    try
                    {
                        // Convert.ToDecimal(string) parses with the current culture, so the
                        // decimal separator follows the machine's regional settings.
                        newValue = System.Convert.ToDecimal(textBox.Text);
                    }
                    catch (System.Exception)
                    {
                        // Any parse failure, including empty or null text, is reported as a single
                        // library exception, and the values read so far stay in the list.
                        throw new BiostatisticsException("textbox.Text is not a Decimal.");
                    }

                    dataList.Add(newValue);
                }
            }
        }

        #endregion

        #region System.Collections.IList implementation

        /// <summary>
        ///	Adds an object to the end of the Group.
        /// </summary>
        public void Add(object item)
        {
            if (isReadOnly) throw new BiostatisticsException("Addition of item to a read-only Group.");
            // Allows adding only while the count is below the fixed capacity, so a group at
            // exactly iSize items refuses the next one.
            if (isFixedSize && this.n() >= iSize) throw new BiostatisticsException("Addition of item to a full fixed-size Group.");

            // A null item makes GetType throw NullReferenceException here, outside the try block,
            // so it is not wrapped in the library exception.
            System.Type type = item.GetType();

            try
            {
                // The type test is exact and takes the types IsNumericType accepts. The int[] branch
                // uses the four-int bit layout of the decimal constructor, and a double or float of
                // NaN or infinity throws during conversion.
                if (type == typeof(decimal)) dataList.Add((decimal)item);
                else if (type == typeof(double)) dataList.Add(new decimal((double)item));
                else if (type == typeof(float)) dataList.Add(new decimal((float)item));
                else if (type == typeof(int)) dataList.Add(new decimal((int)item));
                else if (type == typeof(short)) dataList.Add(new decimal((short)item));
                else if (type == typeof(ushort)) dataList.Add(new decimal((ushort)item));
                else if (type == typeof(int[])) dataList.Add(new decimal((int[])item));
                else if (type == typeof(long)) dataList.Add(new decimal((long)item));
                else if (type == typeof(uint)) dataList.Add(new decimal((uint)item));
                else if (type == typeof(ulong)) dataList.Add(new decimal((ulong)item));
                else if (type == typeof(byte)) dataList.Add(new decimal((byte)item));
                else if (type == typeof(sbyte)) dataList.Add(new decimal((sbyte)item));
                else
                {
                    throw new BiostatisticsException("Item to be added to Group cannot be converted to a Decimal.");
                }

            }
            catch
            {
                // Every conversion failure, including overflow of a double above decimal.MaxValue,
                // surfaces under this one message; the original exception is dropped.
                throw new BiostatisticsException("Item to be added to Group cannot be converted to a Decimal.");
            }
        }


        /// <summary>
        ///	Adds the elements of a collection-of-numeric-types-like object to the end of 
        ///	the Group.
        /// </summary>
        public void AddRange(System.Collections.IList data)
        {
            if (isReadOnly) throw new BiostatisticsException("Addition of items to a read-only Group.");
            // As with Add, a fixed-size group may be filled exactly to capacity: with iSize 5 and
            // three items present, two more are taken and three throw. A null data reaches
            // data.Count only for fixed-size groups.
            if (isFixedSize && (data.Count + this.n()) > iSize) throw new BiostatisticsException("Addition of items would exceed the size of a fixed-size Group.");

            // Values are converted into a temporary list first, so one bad element leaves the
            // Group unchanged; nothing is partly appended.
            List<decimal> sourceDecimalCollection = new List<decimal>();
            System.Type type;

            foreach (object item in data)
            {
                // A null element throws NullReferenceException outside the try block, so it is not
                // wrapped in the library exception.
                type = item.GetType();

                try
                {
                    if (type == typeof(decimal)) sourceDecimalCollection.Add((decimal)item);
                    else if (type == typeof(double)) sourceDecimalCollection.Add(new decimal((double)item));
                    else if (type == typeof(float)) sourceDecimalCollection.Add(new decimal((float)item));
                    else if (type == typeof(int)) sourceDecimalCollection.Add(new decimal((int)item));
                    else if (type == typeof(short)) sourceDecimalCollection.Add(new decimal((short)item));
                    else if (type == typeof(ushort)) sourceDecimalCollection.Add(new decimal((ushort)item));
                    else if (type == typeof(int[])) sourceDecimalCollection.Add(new decimal((int[])item));
                    else if (type == typeof(long)) sourceDecimalCollection.Add(new decimal((long)item));
                    else if (type == typeof(uint)) sourceDecimalCollection.Add(new decimal((uint)item));
                    else if (type == typeof(ulong)) sourceDecimalCollection.Add(new decimal((ulong)item));
                    else if (type == typeof(byte)) sourceDecimalCollection.Add(new decimal((byte)item));
                    else if (type == typeof(sbyte)) sourceDecimalCollection.Add(new decimal((sbyte)item));
                    else
                    {
                        throw new BiostatisticsException("Parameter sourceCollection contains an element that cannot be converted to a Decimal.");
                    }
                }
                catch
                {
                    throw new BiostatisticsException("Parameter sourceCollection contains an element that cannot be converted to a Decimal.");
                }
            }

            // The read-only and size checks run once, before conversion, not for each item.
            dataList.AddRange(sourceDecimalCollection);
        }

        
        /// <summary>
        /// Returns a fixed size version of the Group object.
        /// </summary>
        public Group AsFixedSize()
        {
            // The copy uses the Group(Group, bool, bool) path, so it holds at most as many values
            // as this Group holds now; the values are copied, not shared.
            return new Group(this, true, false);
        }

        
        /// <summary>
        /// Returns a read-only version of the Group object.
        /// </summary>
        public Group AsReadOnly()
        {
            // The result shares no list with this Group, so later changes to this Group do not
            // show in it.
            return new Group(this, true, true);
        }

        
        /// <summary>
        /// Removes all objects from the Group.
        /// </summary>
        public void Clear()
        {
            // A fixed-size group may be emptied; only a read-only one refuses.
            if (isReadOnly) throw new BiostatisticsException("Removal of items from a read-only Group.");
            dataList.Clear();
        }

        
        /// <summary>
        /// Describes whether an object is in the Group.
        /// </summary>
        public bool Contains(object value)
        {
            // A null value fails inside IsNumericType with NullReferenceException, not with a
            // library exception.
            if (!IsNumericType(value)) throw new BiostatisticsException("value parameter in Contains method of Group is not a numeric type.");

            // Contains compares numerically after conversion, so 2 (int) matches a stored 2.0m;
            // decimal equality ignores trailing zeros.
            return dataList.Contains(System.Convert.ToDecimal(value));
        }


        /// <summary>
        /// Copies the entire Group to a compatible one-dimensional Decimal array, 
        /// starting at the beginning of the target array.
        /// </summary>
        public void CopyTo(decimal[] DecimalArray)
        {
            try
            {
                dataList.CopyTo(DecimalArray);
            }
            catch (System.Exception error)
            {
                // The original exception is kept as the inner exception, and its source is put in
                // front of the message.
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }
        }

        
        /// <summary>
        /// Copies the entire Group to a compatible one-dimensional Decimal array, 
        /// starting at the specified index of the target array.
        /// </summary>
        public void CopyTo(decimal[] DecimalArray, int index)
        {
            try
            {
                dataList.CopyTo(DecimalArray, index);
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }
        }

        
        /// <summary>
        /// Copies a range of elements from a Group starting at the specified source index 
        /// and pastes them to a Decimal array starting at the specified destination index. 
        /// The length and the indexes are specified as 32-bit integers.
        /// </summary>
        public void CopyTo(int groupIndex, decimal[] DecimalArray, int arrayIndex, int count)
        {
            try
            {
                dataList.CopyTo(groupIndex, DecimalArray, arrayIndex, count);
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }
        }


        /// <summary>
        /// Returns an enumerator that iterates through a Group.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumerates the live list, so changing the Group during a foreach makes List<T> throw
            // InvalidOperationException.
            return dataList.GetEnumerator();
        }


        /// <summary>
        /// Searches for the specified object and returns the index of its first occurrence in a one-dimensional array.
        /// </summary>
        public int IndexOf(decimal value)
        {
            // Returns -1 when the value is absent, following List<T>.IndexOf.
            return dataList.IndexOf(value);
        }

        /// <summary>
        /// Searches for the specified object and returns the index of its first occurrence in a subset of the elements of a one-dimensional array.
        /// </summary>
        public int IndexOf(decimal value, int index)
        {
            return dataList.IndexOf(value, index);
        }

        /// <summary>
        /// Searches for the specified object and returns the index of its first occurrence in a subset of the elements of a one-dimensional array.
        /// </summary>
        public int IndexOf(decimal value, int index, int count)
        {
            return dataList.IndexOf(value, index, count);
        }


        /// <summary>
        /// Inserts a Decimal into a Group before the specified zero-based index.
        /// </summary>
        public void Insert(int index, decimal value)
        {
            // Checked as in Add.
            if (isReadOnly) throw new BiostatisticsException("Addition of item to a read-only Group.");
            if (isFixedSize && this.n() >= iSize) throw new BiostatisticsException("Addition of item to a full fixed-size Group.");

            try
            {
                // An index may equal the count, which appends to the end.
                dataList.Insert(index, value);
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }
        }


        /// <summary>
        /// Removes the first occurrence of a specific object from a Group.
        /// </summary>
        public bool Remove(decimal value)
        {
            // A read-only group refuses; otherwise only the first match is removed, and false is
            // returned when the value is absent.
            if (isReadOnly) throw new BiostatisticsException("Removal of item from a read-only Group.");
            return dataList.Remove(value);
        }


        /// <summary>
        /// Removes an element at the specified index from a one-dimnsional Group.
        /// </summary>
        public void RemoveAt(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException directly, not wrapped in
            // the library exception.
            if (isReadOnly) throw new BiostatisticsException("Removal of item from a read-only Group.");
            dataList.RemoveAt(index);
        }

        
        /// <summary>
        /// Returns an Decimal Array.
        /// </summary>
        public decimal[] ToArray()
        {
            // Returns a new array, so changes to it do not reach the Group.
            return dataList.ToArray();
        }


        /// <summary>
        /// A private static utility method.
        /// </summary>
        private static bool IsNumericType(object item)
        {
            // A null item throws NullReferenceException here.
            System.Type type = item.GetType();

            // The test compares exact types, so a boxed enum or a char is not numeric.
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float) || type == typeof(short) || type == typeof(int) ||
                type == typeof(long) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong) || type == typeof(byte) ||
                type == typeof(sbyte)) return true;
            else return false;
        }
        #endregion

        #region Properties and public methods

        /// <summary>
        /// Returns the average of a Group's elements.
        /// </summary>
        public decimal Average()
        {
            return Mean();
        }

        
        /// <summary>
        /// Returns a Group's column state.
        /// </summary>
        public Status GroupStatus()
        {
            return columnData.ColumnState();
        }

        
        /// <summary>
        /// Returns a Group's identification number.
        /// </summary>
        public short IdentificationNumber()
        {
            return iIdentificationNumber;
        }

        
        /// <summary>
        /// Assigns a value to a Group's identification number.
        /// </summary>
        public void SetIndentificationNumber(short value)
        {
            iIdentificationNumber = value;
        }


        /// <summary>
        /// Returns the isFixedSize field of a Group.
        /// </summary>
        public bool IsFixedSize()
        {
            return this.isFixedSize;
        }
        
        
        /// <summary>
        /// Returns whether the Group is a null reference.
        /// </summary>
        public bool IsNull()
        {
            // The constructors shown always assign a list, so this reports false unless a derived
            // class sets dataList to null.
            return dataList == null;
        }

        
        /// <summary>
        /// Returns the isReadOnly field of a Group.
        /// </summary>
        public bool IsReadOnly()
        {
            return this.isReadOnly;
        }

        
        /// <summary>
        /// Returns the isValid field of a Group.
        /// </summary>
        public bool IsValid()
        {
            return columnData.IsValid();
        }

        
        /// <summary>
        /// Assigns a value to a Group's isValid field.
        /// </summary>
        public void SetIsValid(bool value)
        {
            // Writes through to the shared column data, the same object GroupStatus() reads.
            columnData.SetIsValid(value);
        }


        /// <summary>
        ///		Returns the maximum value of a Group's elements.
        /// </summary>
        public decimal Maximum()
        {
            if (dataList.Count == 0) throw new BiostatisticsException("Group contains no elements.");

            decimal maximum = dataList[0];

            // The empty case is already excluded, so starting from element 0 is safe.
            for (int i = 1; i < n(); i++) if (dataList[i] > maximum) maximum = dataList[i];

            return maximum;
        }


        /// <summary>
        /// Returns the minimum value of a Group's elements.
        /// </summary>
        public decimal Minimum()
        {
            if (dataList.Count == 0) throw new BiostatisticsException("Group contains no elements.");

            decimal minimum = dataList[0];

            for (int i = 1; i < n(); i++) if (dataList[i] < minimum) minimum = dataList[i];

            return minimum;
        }


        /// <summary>
        ///		Returns the mean of a Group's elements.
        /// </summary>
        public decimal Mean()
        {
            if (dataList.Count == 0) throw new BiostatisticsException("Group contains no elements.");

            return Sum() / n();
        }


        /// <summary>
        /// Returns the median of a Group's elements.
        /// </summary>
        public decimal Median()
        {
            if (dataList.Count == 0) throw new BiostatisticsException("Group contains no elements.");

            // Sorts a copy, so the stored order of the elements is not changed.
            List<decimal> sortedCollection = new List<decimal>(dataList);
            sortedCollection.Sort();

            // For an odd count the median is the middle element; for example, with n = 5 it is
            // sorted[2].
            if (DecMath.IsOdd(n())) return sortedCollection[n() / 2];

            // For an even count the median is the mean of the two middle elements; for example,
            // [1,2,3,4] gives (3+2)/2 = 2.5.
            return (sortedCollection[n() / 2] + sortedCollection[n() / 2 - 1]) / 2M;
        }


        /// <summary>
        /// Returns the number of a Group's elements.
        /// </summary>
        public int n()
        {
            // Uses the LINQ Count() extension, which for a List returns the Count property.
            return this.dataList.Count();
        }


        /// <summary>
        ///		Returns a Group's identification number.
        /// </summary>
        public short Number()
        {
            return iIdentificationNumber;
        }


        /// <summary>
        /// Returns the general standard deviation of a Group's elements.
        /// </summary>
        public decimal PopulationStandardDeviation()
        {
            if (dataList.Count == 0) throw new BiostatisticsException("Group contains no elements.");

            return DecMath.Sqrt(PopulationVariance());
        }


        /// <summary>
        /// Returns the general variance of a Group's elements.
        /// </summary>
        public decimal PopulationVariance()
        {
            if (dataList.Count == 0) throw new BiostatisticsException("Group contains no elements.");

            // Collects the squares in a temporary Group so they can be summed with Kahan
            // compensation.
            Group squaredCollection = new Group();

            foreach (decimal element in dataList)
            {
                // Squaring can overflow decimal for values above about 2.8e14, and Add wraps that
                // overflow as a conversion error.
                squaredCollection.Add(element * element);
            }

            // Uses the one-pass form (sum of x squared minus n times mean squared) divided by n;
            // for example, [1,2,3] gives (14 - 3*4)/3 = 0.6667.
            return (squaredCollection.Sum() - this.n() * Mean() * Mean()) / this.n();
        }


        /// <summary>
        /// Returns the sample standard deviation of a Group's elements.
        /// </summary>
        public decimal SampleStandardDeviation()
        {
            // This check is also what makes StandardErrorOfMean reject a single-element Group.
            if (this.n() < 2) throw new BiostatisticsException("Group contains fewer than 2 elements.");

            return DecMath.Sqrt(SampleVariance());
        }


        /// <summary>
        /// Returns the sample variance of a Group's elements.
        /// </summary>
        public decimal SampleVariance()
        {
            // One cannot compute the variance of a single element.
            if (this.n() < 2) throw new BiostatisticsException("Group contains fewer than 2 elements.");

            // Divides by n-1 for the sample estimate; for example, [1,2,3] gives (14 - 12)/2 = 1.
            return (SumOfSquares() - this.n() * Mean() * Mean()) / (this.n() - 1);
        }


        /// <summary>
        /// Returns the standard error of the mean of a Group's elements.
        /// </summary>
        public decimal StandardErrorOfMean()
        {
            // Passes only the empty case; a single-element Group still throws, from
            // SampleStandardDeviation.
            if (this.n() < 1) throw new BiostatisticsException("Group contains no elements.");

            // For example, [1,2,3] gives 1 / sqrt(3), about 0.577.
            return SampleStandardDeviation() / DecMath.Sqrt(n());
        }


        /// <summary>
        /// Returns the sum of a Group's elements.
        /// </summary>
        public decimal Sum()
        {
            // An empty Group sums to zero instead of throwing, unlike Mean.
            if (this.n() == 0) return 0M;

            // Kahan summation algorithm

            decimal sum = this.dataList[0];

            // compensation carries the low-order part lost in the last addition, and it is
            // subtracted from the next element.
            decimal compensation = 0M, adjusted, newSum;

            for (int i = 1; i < this.n(); i++)
            {
                adjusted = this.dataList[i] - compensation;

                newSum = sum + adjusted;
                // Measures what the addition actually kept against what was intended. This works
                // only while the operations are evaluated in exactly this order.
                compensation = (newSum - sum) - adjusted;
                sum = newSum;
            }

            return sum;
        }


        /// <summary>
        /// Returns the sum of the squared deviates of a Group's elements.
        /// </summary>
        public decimal SumOfSquaredDeviates()
        {
            // Uses the computational form: the sum of x squared minus the square of the sum over
            // n.
            if (this.dataList.Count == 0) throw new BiostatisticsException("Group contains no elements.");

            decimal sum = Sum();

            // For example, [1,2,3] gives 14 - 36/3 = 2.
            return SumOfSquares() - sum * sum / this.n();
        }


        /// <summary>
        /// Returns the sum of  the squared elements in a Group's elements.
        /// </summary>
        public decimal SumOfSquares()
        {
            decimal sum = 0M;

            // Unlike Sum, this uses no compensation, and it throws OverflowException when a square
            // exceeds the decimal range.
            foreach (decimal element in dataList) sum += element * element;

            return sum;
        }


        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        public decimal this[int index]
        {
            get
            {
                return dataList[index];
            }

            set
            {
                // Writes to a read-only Group are silently ignored, not rejected; a fixed-size
                // Group still accepts them, since the count does not change.
                if (!isReadOnly) dataList[index] = value;
            }
        }
        #endregion
    }


    /// <summary>
    /// Holds the validation result for one input column: whether it is valid and its Status.
    /// </summary>
    public class ColumnData
    {
        private bool isValid;
        private Status columnState;

        public ColumnData()
        {
            columnState = Status.Undetermined;
        }

        public ColumnData(bool bValue) : this()
        {
            isValid = bValue;
        }

        public ColumnData(Status column) : this()
        {
            columnState = column;
        }

        /// <summary>
        /// The only constructor that sets both fields without first running the default
        /// constructor.
        /// </summary>
        public ColumnData(bool bValue, Status column)
        {
            isValid = bValue;
            columnState = column;
        }


        public bool IsValid()
        {
            return this.isValid;
        }

        public void SetIsValid(bool value)
        {
            isValid = value;
        }


        public Status ColumnState()
        {
            return columnState;
        }

        public void SetColumnState(Status column)
        {
            columnState = column;
        }
    }
}
