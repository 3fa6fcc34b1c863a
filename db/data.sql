-- A few specifications, test categories and test types, so that a new user can try the page;
-- the pages that keep these lists belong to the larger program.
INSERT INTO tbSpecification (SpecNm, SpecDescription) VALUES
  ('IS 2062', 'Hot rolled structural steel'), ('IS 1786', 'Reinforcement bars'), ('ASTM A36', 'Carbon structural steel');
INSERT INTO tbTestCategory (TestCatNm, TestCatDescription, Quantity) VALUES
  ('Chemical', 'Chemical composition', 1), ('Mechanical', 'Mechanical properties', 1);
INSERT INTO tbTestTypeMaster (TestCatID, TestTypeNm, TestTypeDescription, Observation) VALUES
  (1, 'Carbon', 'C %', ''), (1, 'Manganese', 'Mn %', ''), (1, 'Sulphur', 'S %', ''),
  (2, 'Tensile Strength', 'MPa', ''), (2, 'Yield Strength', 'MPa', ''), (2, 'Elongation', '%', '');
