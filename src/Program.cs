/*
 * Registers one SqlSugar client per request scope, built from the Statistics connection string,
 * plus the report service and controllers. Before serving, the tables of each listed entity and
 * data view are created, so requests find them.
 */
using CALNELIA.AppStatistics.SingleApp.Dataviews;
using CALNELIA.AppStatistics.SingleApp.Entity;
using CALNELIA.AppStatistics.SingleApp.Services;
using SqlSugar;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddScoped<ISqlSugarClient>(s => new SqlSugarClient(s.GetRequiredService<IConfiguration>().GetConnectionString("Statistics")));
builder.Services.AddScoped<SmStatisticsReportService>();
builder.Services.AddControllers().AddDynamicApiControllers();

var app = builder.Build();
// The client is scoped, so it is taken from a created scope that is disposed once the tables
// exist.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<ISqlSugarClient>().CodeFirst.InitTables(
        typeof(StatisticsApp), typeof(StatisticsChannel), typeof(StatisticsClient), typeof(StatisticsEvent), typeof(StatisticsEventRecord),
        typeof(StatisticsAccessesAlias), typeof(StatisticsEverydayClient), typeof(StatisticsEverydayAccessDV), typeof(StatisticsEverydayEventDV));
}
app.MapControllers();
app.Run();
