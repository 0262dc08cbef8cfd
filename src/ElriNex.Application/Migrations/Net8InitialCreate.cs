namespace ElriNex.Application.Migrations {

    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Migrations;

    using ElriNex.Persistence;

    [DbContext(typeof(GarnoViaDbContext))]
    [Migration("20231129213944_Net8InitialCreate")]
    public partial class Net8InitialCreate : Migration { }

}
