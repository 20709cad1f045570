/*
 * Caches how entity types map to storage. The first table maps each entity's runtime type to its
 * list of MapItem and fills up as entities are seen. The second table is fixed and maps a type's
 * full name to a MapComponent that names the table or view the type shares. GetMapping checks the
 * first table under lockObject, builds the items through CriteriaUtility on a miss, and stores
 * them through AddMapping. Components fills its table once, on first read and under its own lock,
 * and then returns that same dictionary. All state is static, so every caller in the process
 * shares it.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL
{
    using FileEntry = Obdalin.CYTELIO.OM.Global.FileEntry;
    public sealed class MappingContext
    {
        /// <summary>
        /// Guards each read and write of _context in GetMapping and AddMapping. Components uses a
        /// separate lock, so building components never blocks mapping lookups.
        /// </summary>
        private static object lockObject = new object();
        /// <summary>
        /// Keyed by the entity's runtime type, so a derived class gets its own entry instead of
        /// sharing its base class's mapping.
        /// </summary>
        private static volatile IDictionary<Type, IList<MapItem>> _context = new Dictionary<Type, IList<MapItem>>();
        /// <summary>
        /// Stays null until Components is first read. Keys are type full names, and values describe
        /// the table or view that type is stored in.
        /// </summary>
        private static IDictionary<string, MapComponent> _components;
        private static object lockComponents = new object();
        /// <summary>
        /// Set last in the build, after every entry is added, and read without the lock as the fast
        /// path.
        /// </summary>
        private static volatile bool _componentsBuilt;
        /// <summary>
        /// Returns the cache dictionary itself, so it holds the same entries GetMapping and
        /// AddMapping maintain.
        /// </summary>
        public static IDictionary<Type, IList<MapItem>> Context { get { return _context; } }
        public static IDictionary<string, MapComponent> Components
        {
            get
            {
                // Double-checked locking on a volatile flag that is set only once _components is
                // filled, so other threads never see it partly filled.
                if(!_componentsBuilt)
                {
                    lock (lockComponents)
                    {
                        if(_components == null)
                        {
                            // Dictionary.Add throws on a repeated key, so each type may appear
                            // only once in the list below.
                            _components = new Dictionary<string, MapComponent>();

                        // Several types can share one component: both book types use the short
                        // Name of Period, so BookYear's key yields a component for table "Period".
                        _components.Add(typeof(BookPeriod).FullName, MappingContext.Create(typeof(Period).Name));
                        _components.Add(typeof(BookYear).FullName, MappingContext.Create(typeof(Period).Name));

                        // Keys use FullName, so OM.Global.BaseEntry and OM.BaseEntry remain
                        // distinct entries even though both map to the FileEntry table.
                        _components.Add(typeof(OM.Global.BaseEntry).FullName, MappingContext.Create(typeof(FileEntry).Name));
                        _components.Add(typeof(OM.Global.DirectoryEntry).FullName, MappingContext.Create(typeof(FileEntry).Name));
                        _components.Add(typeof(OM.BaseEntry).FullName, MappingContext.Create(typeof(FileEntry).Name));
                        _components.Add(typeof(OM.DirectoryEntry).FullName, MappingContext.Create(typeof(FileEntry).Name));

                        // The two-argument form pairs a view name with a base type; for example,
                        // CustomerBal gets view "vCustomerAcc" with Customer passed as its base
                        // type.
                        _components.Add(typeof(CustomerBal).FullName, MappingContext.Create("vCustomerAcc", typeof(Customer)));
                        _components.Add(typeof(SupplierBal).FullName, MappingContext.Create("vSupplierAcc", typeof(Supplier)));
                        _components.Add(typeof(GLAccountBal).FullName, MappingContext.Create("vGLAccount", typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount)));
                        _components.Add(typeof(GLAccountStatistic).FullName, MappingContext.Create("vGLAccountStatistic", typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount)));
                        _components.Add(typeof(GLAccountStatisticByThird).FullName, MappingContext.Create("vGLAccountStatisticByThird", typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount)));
                        
                        _components.Add(typeof(GLTemplate).FullName, MappingContext.Create(typeof(Template).Name));
                        _components.Add(typeof(ALTemplate).FullName, MappingContext.Create(typeof(Template).Name));

                        // All of these category-like types, down to CashHeaderCategory, share the
                        // one table named by FolderCategory; ThirdCivility below is the exception
                        // and uses Civility.
                        _components.Add(typeof(CustomerCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(SupplierCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(CustomerDiscountCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(ItemDiscountCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(GLCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(ALCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(AssetCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Department).FullName, MappingContext.Create(typeof(FolderCategory).Name));

                        _components.Add(typeof(Ethenicity).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Gender).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Certification).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Major).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(TaskStatus).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(TaskType).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(MaritalStatus).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Nationality).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Position).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Priority).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(TaskCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));                        
                        _components.Add(typeof(Religion).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(ContractType).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(ContractStatus).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(OpportunitySource).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(OpportunityProbability).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Rating).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(OpportunityStatus).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(OpportunityType).FullName, MappingContext.Create(typeof(FolderCategory).Name));                        
                        _components.Add(typeof(TicketType).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(TicketStatus).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(PersonCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(HealhthStatus).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(TrackingReason).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(Profession).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(CashHeaderCategory).FullName, MappingContext.Create(typeof(FolderCategory).Name));
                        _components.Add(typeof(ThirdCivility).FullName, MappingContext.Create(typeof(Civility).Name));
                        
                        // Both VAT types share the table named by Vat.
                        _components.Add(typeof(VatGroup).FullName, MappingContext.Create(typeof(Vat).Name));
                        _components.Add(typeof(VatAccount).FullName, MappingContext.Create(typeof(Vat).Name));
                        
                        // Every kind of electronic contact shares the ContactElectronic table.
                        _components.Add(typeof(PhoneNumber).FullName, MappingContext.Create(typeof(ContactElectronic).Name));
                        _components.Add(typeof(InternetAddress).FullName, MappingContext.Create(typeof(ContactElectronic).Name));
                        _components.Add(typeof(IMAddress).FullName, MappingContext.Create(typeof(ContactElectronic).Name));
                        _components.Add(typeof(EmailAddress).FullName, MappingContext.Create(typeof(ContactElectronic).Name));
                        // Raised only inside the null check, so the list above runs once, on the
                        // first build.
                        _componentsBuilt = true;
                        }
                    }
                }
                return _components;
            }
        }

        /// <summary>
        /// The mapping is built outside the lock, so two threads may both build the same mapping;
        /// AddMapping then overwrites the first entry and does not throw.
        /// </summary>
        internal static IList<MapItem> GetMapping(object entity)
        {
            if (entity == null) return null;

            // GetType gives the exact runtime class rather than a declared type, which is what the
            // cache is keyed on.
            Type key = entity.GetType();
            IList<MapItem> lstMapItems = null;
            bool found;
            // Only the lookup holds lockObject. Building the items below runs outside it, so a
            // slow build does not block lookups for other types.
            lock (lockObject)
            {
                found = _context.TryGetValue(key, out lstMapItems);
            }
            // On a miss the items are built and stored for later calls. If CriteriaUtility returns
            // null, AddMapping drops it and null is returned, so the next call tries again.
            if (!found)
            {
                lstMapItems = CriteriaUtility.GetMappingItems(entity);
                AddMapping(key, lstMapItems);
            }
            return lstMapItems;
        }
        internal static void AddMapping(Type entityType, IList<MapItem> mapItems)
        {
            // A null type or null list is ignored without error and leaves the cache unchanged.
            if (entityType == null) return;
            if (mapItems == null) return;
            lock (lockObject)
            {
                // An existing entry is replaced, not rejected, so when two threads build the same
                // type in GetMapping, the last writer's list stays.
                if (_context.ContainsKey(entityType))
                {
                    _context[entityType] = mapItems;
                }
                else
                    _context.Add(entityType, mapItems);
            }
        }
        /// <summary>
        /// Private factories called only while Components builds its table; each one wraps a single
        /// MapComponent constructor.
        /// </summary>
        private static MapComponent Create(string tableName)
        {
            return new MapComponent(tableName);
        }
        private static MapComponent Create(string tableName, Type baseType)
        {
            return new MapComponent(tableName, baseType);
        }
    }
    
}
