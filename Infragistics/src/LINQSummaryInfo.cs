/*
 * Computes one aggregate over a named property of the items in an IQueryable by building a typed
 * lambda expression at run time and passing it to the standard Queryable operators. The generic
 * context keeps the property name and the requested operator from its constructor. Each aggregate
 * override makes a parameter of the item type and asks DataManagerBase for a property access on
 * it. It wraps that in a lambda whose result type matches the column, then runs Max, Min, Sum,
 * Average or Count over the source cast to the item type. Sum and Average choose among the numeric
 * overloads LINQ offers, widening small integer types first, and some empty sources come back as
 * null. DataField pairs a field name with a Type so a caller can describe a column by value.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Infragistics
{

#region SummaryContext<TObjectType, TColumnType> Class

    /// <summary>
    /// Provides method implementations for SummaryContext base class functionality without impacting compiler type checking.
    /// </summary>
    /// <typeparam name="TObjectType">The type of the object on which to perform the operation.</typeparam>
    /// <typeparam name="TColumnType">The type of the column from which to get the property value.</typeparam>
    /// <remarks>
    /// <para class="body">
    /// Use this class to calculate aggregate information about the data in an IQueryable object.
    /// </para>
    /// </remarks>
    public class SummaryContext<TObjectType, TColumnType> : SummaryContext
    {
        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="SummaryContext&lt;TObjectType, TColumnType&gt;"/> class.
        /// </summary>
        /// <param name="propertyName">Property name used for accessing the appropriate value for the calculation.</param>
        /// <param name="linqSummary">Operation to perform such as SUM, MAX, MIN, AVE, or COUNT.</param>
        public SummaryContext(string propertyName, LinqSummaryOperator linqSummary)
        {
            // Every aggregate override reads FieldName to build its selector, so the name has to
            // resolve on TObjectType; nothing checks it here, and it is first used when an
            // aggregate builds its expression.
            this.FieldName = propertyName;

            // Stored next to the field name so the context carries both which property to read and
            // which aggregate was asked for.
            this.LinqSummary = linqSummary;
        }
        #endregion //Constructor

#region Base Class Overrides

        #region Maximum

        /// <summary>
        /// Returns the maximum value of the column
        /// </summary>
        /// <param name="query">The query to evaluate</param>
        /// <returns>The maximum value of the column.</returns>
        /// <remarks>
        /// <para class="body">
        /// Using LINQ, this method calculates the maximum value in a set of values.
        /// </para>
        /// </remarks>
        /// <seealso cref="LinqSummaryOperator"/>
        protected override object Maximum(IQueryable query)
        {
            // This parameter stands for one item of the source. The same instance must appear both
            // in the property expression and in the lambda's parameter list, or the lambda would
            // refer to a parameter it does not define.
            ParameterExpression pe = Expression.Parameter(typeof(TObjectType), "parameter");

            // The returned expression becomes the lambda body. Expression.Lambda rejects a body
            // whose type cannot be assigned to the delegate's return type with an
            // ArgumentException, so the property type has to match TColumnType; that exception is
            // not caught.
            Expression obj = DataManagerBase.BuildPropertyExpressionFromPropertyName(this.FieldName, pe);

            // Typing the selector as Func<TObjectType, TColumnType> lets the generic Queryable.Max
            // overload serve any column type, numeric or not, such as string or DateTime, so no
            // per-type dispatch is needed as it is in Sum.
            Expression<Func<TObjectType, TColumnType>> descendingSelector = Expression.Lambda<Func<TObjectType, TColumnType>>(obj, new ParameterExpression[] { pe });

            try
            {
                // For a non-nullable TColumnType an empty source makes Max throw
                // InvalidOperationException, which is caught below; for a nullable or reference
                // column type LINQ returns null on empty input instead. The result is boxed, so an
                // Int32 column yields a boxed int.
                return query.Cast<TObjectType>().Max<TObjectType, TColumnType>(descendingSelector);
            }
            catch (System.InvalidOperationException)
            {
                // Return null if there are no objects in the collection.
                return null;
            }
        }
        #endregion //Maximum

        #region Minimum

        /// <summary>
        /// Returns the minimum value of the column
        /// </summary>
        /// <param name="query">The query to evaluate</param>
        /// <returns>The minimum value of the column.</returns>
        /// <remarks>
        /// <para class="body">
        /// Using LINQ, this method calculates the minimum value in a set of values.
        /// </para>
        /// </remarks>
        /// <seealso cref="LinqSummaryOperator"/>
        protected override object Minimum(IQueryable query)
        {
            // Built the same way as in Maximum: one parameter, the property access on it, and a
            // lambda typed to TColumnType.
            ParameterExpression pe = Expression.Parameter(typeof(TObjectType), "parameter");

            Expression obj = DataManagerBase.BuildPropertyExpressionFromPropertyName(this.FieldName, pe);

            Expression<Func<TObjectType, TColumnType>> descendingSelector = Expression.Lambda<Func<TObjectType, TColumnType>>(obj, new ParameterExpression[] { pe });

            try
            {
                // Empty input follows the same rule as Max: non-nullable column types throw and
                // are caught below, while nullable ones give null directly. Values 7, 3 and 9 give
                // 3.
                return query.Cast<TObjectType>().Min<TObjectType, TColumnType>(descendingSelector);
            }
            catch (System.InvalidOperationException)
            {
                // Return null if there are no objects in the collection.
                return null;
            }
        }
        #endregion //Minimum

        #region Sum

        /// <summary>
        /// Returns the sum of the column
        /// </summary>
        /// <param name="query">The query to evaluate</param>
        /// <returns>The sum of the column.</returns>
        /// <remarks>
        /// <para class="body">
        /// Using LINQ, this method calculates the sum of a set of values.
        /// </para>
        /// </remarks>
        /// <seealso cref="LinqSummaryOperator"/>
        protected override object Sum(IQueryable query)
        {
            ParameterExpression pe = Expression.Parameter(typeof(TObjectType), "parameter");

            Expression obj = DataManagerBase.BuildPropertyExpressionFromPropertyName(this.FieldName, pe);

            // Sum cannot use one generic selector as Max does, because Queryable.Sum has overloads
            // only for Int32, Int64, Single, Double, Decimal and their nullable forms. The chain
            // below therefore picks an overload from TColumnType at run time.
            Type fieldType = typeof(TColumnType);
            try
            {
                // The first ten branches pass the property expression unchanged, since its type
                // already matches an overload. Sum over an empty source gives 0 rather than
                // throwing, and nullable overloads skip null values, so 5, null and 2 sum to 7. In
                // LINQ to Objects an Int32 or Int64 total beyond its range throws
                // OverflowException, which is not caught.
                if (fieldType == typeof(Int32))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<Int32>))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Int64))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Int64>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<Int64>))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int64>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(double))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, double>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<double>))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<double>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(decimal))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, decimal>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<decimal>))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<decimal>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(float))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, float>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<float>))
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<float>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(byte))
                {
                    // Byte has no Sum overload, so each value is widened to Int32 inside the
                    // expression before summing. The result is a boxed int rather than a byte: 200
                    // + 100 gives 300, which a byte could not hold.
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<byte>))
                {
                    // Converting to int? keeps null values as null, so Sum skips them exactly as
                    // in the nullable Int32 branch.
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }

                else if (fieldType == typeof(sbyte))
                {
                    // Signed bytes also widen to Int32; -100 + -100 gives -200, which is outside
                    // the sbyte range.
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<sbyte>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }

                else if (fieldType == typeof(uint))
                {
                    // Uint is widened to Int64 rather than Int32 because its upper range does not
                    // fit: 4,000,000,000 exceeds Int32.MaxValue (2,147,483,647), while Int64 holds
                    // every uint.
                    obj = Expression.Convert(obj, typeof(Int64));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Int64>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<uint>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int64>));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int64>>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(short))
                {
                    // Short and ushort both fit in Int32 without loss, since ushort tops out at
                    // 65,535, so both take the Int32 overload.
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<short>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(ushort))
                {
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<ushort>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(ulong))
                {
                    // Ulong is widened to Decimal because its largest values exceed
                    // Int64.MaxValue. Decimal holds every ulong exactly, unlike Double, which
                    // would round large values.
                    obj = Expression.Convert(obj, typeof(Decimal));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Decimal>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<ulong>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Decimal>));
                    return query.Cast<TObjectType>().Sum<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Decimal>>>(obj, new ParameterExpression[] { pe }));
                }
            }
            catch (System.InvalidOperationException)
            {
                // Return null if there are no objects in the collection.
                return null;
            }
            // Reached only when TColumnType matches none of the branches, such as string, DateTime
            // or bool, so an unsupported column type gives null instead of an error.
            return null;
        }
        #endregion //Sum

        #region Average

        /// <summary>
        /// Returns the average value of the column
        /// </summary>
        /// <param name="query">The query to evaluate</param>
        /// <returns>The average (or mean) value of the column.</returns>
        /// <remarks>
        /// <para class="body">
        /// Using LINQ, this method calculates the average (or mean) value in a set of values.
        /// </para>
        /// </remarks>
        /// <seealso cref="LinqSummaryOperator"/>
        protected override object Average(IQueryable query)
        {
            // Both types come from the generic arguments, so for a given closed type the same
            // branch below is taken on every call.
            Type objType = typeof(TObjectType);
            Type fieldType = typeof(TColumnType);

            ParameterExpression pe = Expression.Parameter(objType, "parameter");

            Expression obj = DataManagerBase.BuildPropertyExpressionFromPropertyName(this.FieldName, pe);

            try
            {
                // Average dispatches on the column type like Sum because Queryable.Average has the
                // same limited overloads. Int32 and Int64 columns return a double mean, while
                // decimal and float return their own type, so 1 and 2 average to 1.5, not 1. A
                // non-nullable column over an empty source throws and is caught below.
                if (fieldType == typeof(Int32))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<Int32>))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Int64))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Int64>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<Int64>))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int64>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(double))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, double>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<double>))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<double>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(decimal))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, decimal>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<decimal>))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<decimal>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(float))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, float>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(Nullable<float>))
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<float>>>(obj, new ParameterExpression[] { pe }));
                else if (fieldType == typeof(byte))
                {
                    // Widened to Int32 as in Sum. Average over Int32 then returns double, so bytes
                    // 10 and 11 give 10.5.
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<byte>))
                {
                    // For nullable columns, null values are left out of both the total and the
                    // count: 4, null and 8 average to 6. An all-null or empty source gives null
                    // without throwing.
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));

                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }

                else if (fieldType == typeof(sbyte))
                {
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<sbyte>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }

                else if (fieldType == typeof(uint))
                {
                    // The same widening choice as in Sum: uint needs Int64 to hold values above
                    // Int32.MaxValue.
                    obj = Expression.Convert(obj, typeof(Int64));
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Int64>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<uint>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int64>));

                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int64>>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(short))
                {
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<short>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));

                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(ushort))
                {
                    obj = Expression.Convert(obj, typeof(Int32));
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Int32>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<ushort>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Int32>));

                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Int32>>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(ulong))
                {
                    // Decimal keeps every ulong exact, and the mean comes back as decimal rather
                    // than double.
                    obj = Expression.Convert(obj, typeof(Decimal));
                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Decimal>>(obj, new ParameterExpression[] { pe }));
                }
                else if (fieldType == typeof(Nullable<ulong>))
                {
                    obj = Expression.Convert(obj, typeof(Nullable<Decimal>));

                    return query.Cast<TObjectType>().Average<TObjectType>(Expression.Lambda<Func<TObjectType, Nullable<Decimal>>>(obj, new ParameterExpression[] { pe }));
                }
            }
            catch (System.InvalidOperationException)
            {
                // Return null if there are no objects in the collection.
                return null;
            }
            // An unmatched column type such as string gives null here, the same as in Sum.
            return null;
        }
        #endregion //Average

        #region Count

        /// <summary>
        /// Returns the count of the column
        /// </summary>
        /// <param name="query">The query to evaluate</param>
        /// <returns>The number of the items in the column.</returns>
        /// <remarks>
        /// <para class="body">
        /// This method simply obtains a count of the number of items.
        /// </para>
        /// </remarks>
        /// <seealso cref="LinqSummaryOperator"/>
        protected override int Count(IQueryable query)
        {
            // Counts items without using FieldName, so items whose property is null are still
            // counted. An empty source gives 0 rather than throwing, so no try block is needed
            // here.
            return query.Cast<TObjectType>().Count();
        }
        #endregion //Count

        #endregion //Base Class Overrides
    }

    #endregion //SummaryContext<TObjectType, TColumnType> Class

    /// <summary>
    /// Creates a data column for generating dynamic LINQ.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// Use this class to create a dynamic data field for accessing the property values for data items.
    /// </para>
    /// </remarks>
    public class DataField
    {
        //consuming apps may define their data class (POCO) as internal or private, outside this assembly
        //hence they need way to indicate type without the type being resolvable within this assembly
        //this class provides that mechanism

        /// <summary>
        /// Initializes an instance of <see cref="DataField"/>
        /// </summary>
        /// <param name="name">The property or column name</param>
        /// <param name="type">The type of the data field</param>
        public DataField(string name, Type type)
        {
            // Neither argument is checked, so a null name or type is stored as it is, and both
            // properties can be reassigned later.
            this.Name = name;

            this.FieldType = type;
        }

        /// <summary>
        /// Return or set the Name for this data column
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Returns or sets the <see cref="System.Type"/> of the data that will be associated with this data field
        /// </summary>
        public Type FieldType { get; set; }  
    }
}
