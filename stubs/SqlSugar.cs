// SqlSugar 的替代品（stand-in）：只含 src 调用的成员，交由 EF Core + SQLite 完成。
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;

namespace SqlSugar
{
    /// <summary>数据库客户端</summary>
    public interface ISqlSugarClient
    {
        SqlSugarClient CodeFirst { get; }
        SugarQueryable<T> Queryable<T>() where T : class;
        SugarCommand<T> Insertable<T>(T entity) where T : class;
        SugarCommand<T> Updateable<T>() where T : class;
        SugarCommand<T> Deleteable<T>() where T : class;
    }

    /// <summary>数据库客户端（EF Core DbContext），模型由 InitTables 的类型组成</summary>
    public class SqlSugarClient(string connectionString) : DbContext, ISqlSugarClient
    {
        private static readonly HashSet<Type> Types = [];
        private static long LastId;

        public SqlSugarClient CodeFirst => this;

        /// <summary>登记实体类型并建表；WAL 日志使读与写可以并发</summary>
        public void InitTables(params Type[] types)
        {
            Types.UnionWith(types);
            // EnsureCreated does nothing once the database has tables, unlike SqlSugar's
            // InitTables, which creates or updates each given table.
            Database.EnsureCreated();
            Database.ExecuteSqlRaw("PRAGMA journal_mode=WAL");
        }

        protected override void OnConfiguring(DbContextOptionsBuilder options) => options.UseSqlite(connectionString);

        protected override void OnModelCreating(ModelBuilder model)
        {
            foreach (var type in Types) model.Entity(type);
        }

        public SugarQueryable<T> Queryable<T>() where T : class => new(Set<T>());
        public SugarCommand<T> Insertable<T>(T entity) where T : class => new(this, entity);
        public SugarCommand<T> Updateable<T>() where T : class => new(this);
        public SugarCommand<T> Deleteable<T>() where T : class => new(this);

        /// <summary>新的雪花 Id：随时间递增且唯一</summary>
        public static long NextId()
        {
            lock (Types) return LastId = Math.Max(LastId + 1, DateTime.UtcNow.Ticks);
        }
    }

    /// <summary>查询，由 SQLite 执行</summary>
    public class SugarQueryable<T>(IQueryable<T> query)
    {
        public SugarQueryable<T> Where(Expression<Func<T, bool>> expression) => new(query.Where(expression));
        public SugarQueryable<R> Select<R>(Expression<Func<T, R>> expression) => new(query.Select(expression));
        public T First() => query.FirstOrDefault();
        public int Count() => query.Count();
        public List<T> ToList() => query.ToList();
        public List<T> ToPageList(int pageIndex, int pageSize) => query.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
    }

    /// <summary>插入、更新或删除</summary>
    public class SugarCommand<T>(DbContext db, T entity = null) where T : class
    {
        private IQueryable<T> Query = db.Set<T>();
        private BinaryExpression Column;

        /// <summary>以雪花 Id 插入并返回该 Id</summary>
        public long ExecuteReturnSnowflakeId()
        {
            // Ids here are UtcNow ticks, or the last id plus one, rather than SqlSugar's snowflake
            // ids from its own generator.
            var id = SqlSugarClient.NextId();
            db.Entry(entity).Property("Id").CurrentValue = id;
            db.Add(entity);
            db.SaveChanges();
            return id;
        }

        /// <summary>要更新的列，形如 a => a.Col == value</summary>
        public SugarCommand<T> SetColumns(Expression<Func<T, bool>> column)
        {
            Column = (BinaryExpression)column.Body;
            return this;
        }

        public SugarCommand<T> Where(Expression<Func<T, bool>> expression)
        {
            Query = Query.Where(expression);
            return this;
        }

        /// <summary>有 SetColumns 时更新该列，否则删除；返回行数</summary>
        public int ExecuteCommand()
        {
            if (Column == null) return Query.ExecuteDelete();
            var property = (PropertyInfo)((MemberExpression)Column.Left).Member;
            var value = Expression.Lambda(Column.Right).Compile().DynamicInvoke();
            var rows = Query.ToList();
            rows.ForEach(row => property.SetValue(row, value));
            db.SaveChanges();
            return rows.Count;
        }
    }
}
